/*
 * Extension methods on ApplicationSettingsBase store settings either as JSON strings or as raw
 * values. Writes are saved immediately, and any read failure falls back to a default. Failures are
 * logged through the IMvxLog resolved from the MvvmCross IoC container and are never rethrown.
 * ResetAllSettings clears every subkey under ProductPaths.SettingRegistry.
 */
using System;
using System.Configuration;
using garriTra.Core;
using JetBrains.Annotations;
using MvvmCross;
using MvvmCross.Logging;

namespace garriTra.Helpers.SettingsHelper
{
    public static class SettingsHelper
    {
        /// <summary>
        /// With TypeNameHandling.Objects, each object is written with a $type name, which lets an
        /// abstract or interface T be read back as its concrete type. Save and load must use the
        /// same isAbstract flag for those names to be both written and honoured.
        /// </summary>
        private static readonly Newtonsoft.Json.JsonSerializerSettings SerializeSettings = new Newtonsoft.Json.JsonSerializerSettings
        {
            TypeNameHandling = Newtonsoft.Json.TypeNameHandling.Objects
        };

        /// <summary>
        /// 可以自动给读取出现异常的设置重置为默认值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="settings"></param>
        /// <param name="key"></param>
        /// <param name="isAbstract"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T LoadJsonSetting<T>(this ApplicationSettingsBase settings, string key, bool isAbstract = false, T defaultValue = default)
        {
            try
            {
                // A missing, non-string or blank stored value skips deserialization and falls
                // through to the default below; JSON "null" deserializes to null and does the
                // same.
                if (settings[key] is string serializeValue && !string.IsNullOrWhiteSpace(serializeValue))
                {
                    var value = isAbstract ? Newtonsoft.Json.JsonConvert.DeserializeObject<T>(serializeValue, SerializeSettings) :
                        Newtonsoft.Json.JsonConvert.DeserializeObject<T>(serializeValue);
                    if (value != null)
                    {
                        return value;
                    }
                }
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(e, "fail to load json setting in " + settings.GetType().FullName + " with key " + key);
                try
                {
                    // Clearing the bad value makes the next load go straight to the default. The
                    // change is made in memory and reaches storage only on a later Save.
                    settings[key] = string.Empty;
                }
                catch (Exception)
                {
                    // ignored
                }
            }

            // With no default given, a fresh T is built, which needs a parameterless constructor;
            // a string or an abstract T, which has none, gives null.
            if (defaultValue != null || typeof(T) == typeof(string) || typeof(T).IsAbstract)
            {
                return defaultValue;
            }

            return Activator.CreateInstance<T>();
        }

        public static void SaveJsonSetting<T>(this ApplicationSettingsBase settings, string key, [NotNull] T value, bool isAbstract = false)
        {
            try
            {
                // The value is stored as a JSON string, and Save persists the whole settings class
                // at once.
                settings[key] = isAbstract ? Newtonsoft.Json.JsonConvert.SerializeObject(value, SerializeSettings) : Newtonsoft.Json.JsonConvert.SerializeObject(value);

                settings.Save();
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(e, "fail to save " + key + " json setting to " + settings.GetType().FullName);
            }
        }

        /// <summary>
        /// 可以自动给读取出现异常的设置重置为默认值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="settings"></param>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static T LoadValueSetting<T>(this ApplicationSettingsBase settings, string key, T defaultValue = default)
        {
            try
            {
                // An unknown key or a value that cannot be cast to T throws and so returns
                // defaultValue; nothing is reset here.
                return (T) settings[key];
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(e, "fail to load value setting in " + settings.GetType().FullName + " with key " + key);
                return defaultValue;
            }
        }

        public static void SaveValueSetting<T>(this ApplicationSettingsBase settings, string key, T value)
        {
            try
            {
                settings[key] = value;
                settings.Save();
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(e, "fail to save value setting in " + settings.GetType().FullName + " with key " + key);
            }
        }

        public static void ResetAllSettings()
        {
            var sections = ProductPaths.SettingRegistry.GetSubKeyNames();

            foreach (var section in sections)
            {
                // Passing false means a subkey that is already gone does not throw.
                ProductPaths.SettingRegistry.DeleteSubKeyTree(section, false);
            }
        }
    }
}
