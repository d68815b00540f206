/*
 * Plays a sound embedded as a localized resource through one SoundPlayer held per instance. The
 * resource key is built as "{enum type name}_{value}_Audio", so a WarningSounds value Sound2 loads
 * "WarningSounds_Sound2_Audio". A null nullable value falls back to the user's saved choice for
 * that sound kind.
 */
using System;
using System.IO;
using System.Media;
using Vanara.Extensions.Reflection;
using garriTra.Core;
using garriTra.Themes.Core;
using garriTra.Plugins.CountDown.Properties;

namespace garriTra.Plugins.CountDown.Models
{
    public class SoundManager
    {
        public const int WarningSoundLength = 3;

        private readonly SoundPlayer _player;

        public SoundManager()
        {
            _player = new SoundPlayer();
        }

        public void Play<T>(T sound)
        {
            var userSettings = UserSettings.Get();
            var soundName = typeof(T).Name;
            // With a null Nullable<WarningSounds>, the name "WarningSounds" becomes
            // "WarningSound". The code then checks "IsWarningSoundEnabled" and reads
            // "WarningSound" from the settings.
            if (sound is null)
            {
                soundName = Nullable.GetUnderlyingType(typeof(T)).Name;
                var propertyName = soundName.TrimEnd(new[] { 's' });
                if (!userSettings.GetPropertyValue<bool>("Is" + propertyName + "Enabled"))
                {
                    return;
                }

                sound = userSettings.GetPropertyValue<T>(propertyName);
            }

            var stream = LocalizationManager.GetResource<Stream>(string.Format("{0}_{1}_Audio", soundName, sound));
            // A missing resource plays nothing and raises no error.
            if (stream is null)
            {
                return;
            }

            // The stream is rewound so that a stream which was read before plays from its start.
            stream.Position = 0;
            _player.Stream = stream;
            _player.Play();
        }

        public void Stop()
        {
            _player.Stop();
        }
    }
}
