/*
 * Immutable snapshot of the count-down plugin's saved options, built from JSON or from defaults.
 * Every constructor parameter is nullable and optional, so a key missing from the stored JSON, or
 * a call with no arguments, falls back to a fixed default instead of failing. Get reads the stored
 * JSON under the CountDownSettings key and returns the result.
 */
using Newtonsoft.Json;

namespace garriTra.Plugins.CountDown.Models
{
    using garriTra.Helpers.SettingsHelper;

    public class UserSettings
    {
        /// <summary>
        /// The fields are readonly and only the constructor sets them, so an instance never changes
        /// after it is loaded.
        /// </summary>
        private readonly bool _isCountDown;
        private readonly bool _isSummaryPopup;
        private readonly bool _isAlwaysShowWindow;
        private readonly long _totalTime;
        private readonly TotalSounds _totalSound;
        private readonly long _warningTime;
        private readonly bool _isWarningSoundEnabled;
        private readonly WarningSounds _warningSound;
        private readonly bool _isTotalSoundEnabled;
        private readonly OvertimeMode _overtimeMode;
        private readonly bool _isOvertimeSoundEnabled;
        private readonly OvertimeSounds _overtimeSound;
        private readonly int _overtimeRemindInterval;


        /// <summary>
        /// Newtonsoft.Json uses this constructor and matches JSON properties to parameters by name,
        /// ignoring case, so renaming a parameter stops its stored value from loading.
        /// </summary>
        [JsonConstructor]
        public UserSettings(bool? isCountDown = default, bool? isSummaryPopup = default, bool? isAlwaysShowWindow = default, long? totalTime = default, bool? isTotalSoundEnabled = default, TotalSounds? totalSound = default, long? warningTime = default, bool? isWarningSoundEnabled = default, WarningSounds? warningSound = default, OvertimeMode? overtimeMode = default, bool? isOvertimeSoundEnabled = default, OvertimeSounds? overtimeSound = default, int? overtimeRemindInterval = default)
        {
            _isCountDown = isCountDown ?? false;
            _isSummaryPopup = isSummaryPopup ?? false;
            _isAlwaysShowWindow = isAlwaysShowWindow ?? false;
            // Missing numbers default to 600 for the total, 60 for the warning and 5 for the
            // remind interval; every missing flag defaults to false.
            _totalTime = totalTime ?? 600;
            _isTotalSoundEnabled = isTotalSoundEnabled ?? false;
            // GetValueOrDefault gives the enum's zero value when the value is absent, whichever
            // member that is.
            _totalSound = totalSound.GetValueOrDefault();
            _warningTime = warningTime ?? 60;
            _isWarningSoundEnabled = isWarningSoundEnabled ?? false;
            _warningSound = warningSound.GetValueOrDefault();
            _overtimeMode = overtimeMode.GetValueOrDefault();
            _isOvertimeSoundEnabled = isOvertimeSoundEnabled ?? false;
            _overtimeSound = overtimeSound.GetValueOrDefault();
            _overtimeRemindInterval = overtimeRemindInterval ?? 5;
        }

        public bool IsCountDown => _isCountDown;
        public bool IsSummaryPopup => _isSummaryPopup;
        public bool IsAlwaysShowWindow => _isAlwaysShowWindow;

        public long TotalTime => _totalTime;
        public TotalSounds TotalSound => _totalSound;

        public long WarningTime => _warningTime;
        public bool IsWarningSoundEnabled => _isWarningSoundEnabled;
        public WarningSounds WarningSound => _warningSound;

        public bool IsTotalSoundEnabled => _isTotalSoundEnabled;
        public OvertimeMode OvertimeMode => _overtimeMode;
        public bool IsOvertimeSoundEnabled => _isOvertimeSoundEnabled;
        public OvertimeSounds OvertimeSound => _overtimeSound;
        public int OvertimeRemindInterval => _overtimeRemindInterval;

        public static UserSettings Get()
        {
            // The object comes back exactly as SettingsHelper returns it; with nothing saved yet it
            // is the default settings.
            var settings = Properties.Settings.Default.GetJsonSetting(nameof(Properties.Settings.CountDownSettings), false, new UserSettings());

            return settings;
        }
    }
}
