/*
 * Stores and reads string settings keyed by a path and a public key. NativeHelper.Try hands each
 * handler the incoming Message as a SettingConfig. Save writes its Data, and Get returns a copy
 * carrying the stored value.
 */
using System;
using System.Threading.Tasks;
using garriTra.Helpers.SettingsHelper;
using garriTra.Models.Plugin;
using static garriTra.Models.Plugin.INative;

namespace garriTra.Models
{
    public class NativeSettings : INativeSettings
    {
        public object Save(Message config)
        {
            return NativeHelper.Try<SettingConfig>(config, async (a) =>
            {
                // A null Data is saved as an empty string, not null.
                SettingsHelper.SetValue(a.Path, a.PublicKey, a.Data ?? string.Empty);
                await Task.CompletedTask;
            });
        }

        public object Get(Message config)
        {
            return NativeHelper.Try<SettingConfig, SettingConfig>(config, a =>
            {
                var data = SettingsHelper.GetValue<string>(a.Path, a.PublicKey);
                var reply = a.Reply();
                reply.Data = data;

                return Task.FromResult(reply);
            });
        }

        /// <summary>
        /// Data is set on the reply once the stored value has been read.
        /// </summary>
        public record SettingConfig(string Path, string PublicKey, string Data)
        {
            /// <summary>
            /// Redeclared with a setter so Get can assign it; Path and PublicKey stay init-only.
            /// </summary>
            public string Data { get; set; } = Data;

            /// <summary>
            /// The with-expression copies the record, so setting Data on the reply leaves the
            /// request unchanged.
            /// </summary>
            public SettingConfig Reply() => this with { };
        }
    }
}
