/*
 * Holds the user's video export choices as bindable properties and stores them as JSON in the
 * application settings. Each value has a fixed minimum, maximum, step and display format. The JSON
 * constructor fills a default for any missing value, LoadSetting overlays a stored string onto an
 * existing instance, and SaveSetting writes the current values back. Equals and GetHashCode
 * compare only the six stored values, not the fixed ranges.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using garriTra.Plugins.ExportVideo.Properties;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace garriTra.Plugins.ExportVideo.Models
{
    [DataContract]
    public class ExportVideoSettings : MvxNotifyPropertyChanged
    {
        private int _defaultSlideDuration;
        private ExportVideoPreset _exportVideoPreset;
        private int _framesPerSecond;
        private int _quality;
        private bool _useTimingsAndNarrations;
        private int _vertResolution;

        /// <summary>
        /// Every argument is nullable so Json.NET can build the object from JSON that lacks some
        /// fields; a null falls back to the default applied below.
        /// </summary>
        [SuppressMessage("Style", "IDE0060:删除未使用的参数", Justification = "<挂起>")]
        [JsonConstructor]
        public ExportVideoSettings(ExportVideoPreset? exportVideoPreset, int? vertResolution, int? framesPerSecond, int? quality, int? defaultSlideDuration, bool? useTimingsAndNarrations)
        {
            // The ranges are set once here and are get-only. Neither the constructor nor the
            // setters clamp values to them, so a vertResolution of 2000 is stored unchanged.
            VertResolutionMinimum = 480;
            VertResolutionMaximum = 1920;
            VertResolutionInterval = 1;
            // With the default 720, this format yields "720P".
            VertResolutionStringFormat = "{0}P";

            FramesPerSecondMinimum = 1;
            FramesPerSecondMaximum = 30;
            FramesPerSecondInterval = 1;
            FramesPerSecondStringFormat = "{0} FPS";

            QualityMinimum = 1;
            QualityMaximum = 100;
            QualityInterval = 1;
            QualityStringFormat = "{0}%";

            DefaultSlideDurationMinimum = 1;
            DefaultSlideDurationMaximum = 30;
            DefaultSlideDurationInterval = 1;
            DefaultSlideDurationStringFormat = "{0} s";

            // Defaults when a value is absent: InternetQuality, 720, 30 FPS, 100 percent quality,
            // 5 second slides and timings on.
            _exportVideoPreset = exportVideoPreset ?? ExportVideoPreset.InternetQuality;
            _vertResolution = vertResolution ?? 720;
            _framesPerSecond = framesPerSecond ?? 30;
            _quality = quality ?? 100;
            _defaultSlideDuration = defaultSlideDuration ?? 5;
            _useTimingsAndNarrations = useTimingsAndNarrations ?? true;
        }

        /// <summary>
        /// Has no DataMember, so under the DataContract opt-in Json.NET neither writes it in
        /// ToString nor restores it in LoadSetting.
        /// </summary>
        public ExportVideoPreset ExportVideoPreset
        {
            get => _exportVideoPreset;
            set => SetProperty(ref _exportVideoPreset, value);
        }

        [DataMember]
        public int VertResolution
        {
            get => _vertResolution;
            set => SetProperty(ref _vertResolution, value);
        }

        public int VertResolutionMinimum { get; }
        public int VertResolutionMaximum { get; }
        public int VertResolutionInterval { get; }
        public string VertResolutionStringFormat { get; }

        [DataMember]
        public int FramesPerSecond
        {
            get => _framesPerSecond;
            set => SetProperty(ref _framesPerSecond, value);
        }

        public int FramesPerSecondMinimum { get; }
        public int FramesPerSecondMaximum { get; }
        public int FramesPerSecondInterval { get; }
        public string FramesPerSecondStringFormat { get; }

        [DataMember]
        public int Quality
        {
            get => _quality;
            set => SetProperty(ref _quality, value);
        }

        public int QualityMinimum { get; }
        public int QualityMaximum { get; }
        public int QualityInterval { get; }
        public string QualityStringFormat { get; }

        [DataMember]
        public int DefaultSlideDuration
        {
            get => _defaultSlideDuration;
            set => SetProperty(ref _defaultSlideDuration, value);
        }

        public int DefaultSlideDurationMinimum { get; }
        public int DefaultSlideDurationMaximum { get; }
        public int DefaultSlideDurationInterval { get; }
        public string DefaultSlideDurationStringFormat { get; }

        [DataMember]
        public bool UseTimingsAndNarrations
        {
            get => _useTimingsAndNarrations;
            set => SetProperty(ref _useTimingsAndNarrations, value);
        }

        public override string ToString()
        {
            // Only DataMember properties are emitted, so the minimum, maximum, interval and format
            // properties stay out of the JSON.
            return JsonConvert.SerializeObject(this);
        }

        public void LoadSetting()
        {
            var json = Settings.Default.ExportVideoSettings;

            // Nothing is stored yet, so the constructor defaults stay in place.
            if (string.IsNullOrEmpty(json)) return;

            try
            {
                // Overwrites only the members present in the JSON; absent ones keep their current
                // values.
                JsonConvert.PopulateObject(json, this);
            }
            catch (Exception)
            {
                // Any failure discards the stored string and saves, so later loads return early
                // and keep the defaults instead of failing again.
                Settings.Default.ExportVideoSettings = null;
                Settings.Default.Save();
            }
        }

        public void SaveSetting()
        {
            Settings.Default.ExportVideoSettings = ToString();
            Settings.Default.Save();
        }


        /// <summary>
        /// Has no null check; the public Equals overload has already rejected null and other types.
        /// </summary>
        protected bool Equals(ExportVideoSettings other)
        {
            return _defaultSlideDuration == other._defaultSlideDuration &&
                   _exportVideoPreset == other._exportVideoPreset && _framesPerSecond == other._framesPerSecond &&
                   _quality == other._quality && UseTimingsAndNarrations == other.UseTimingsAndNarrations &&
                   VertResolution == other.VertResolution;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact type match, so a derived instance never equals a base one even
            // when the values match.
            if (obj.GetType() != GetType()) return false;
            return Equals((ExportVideoSettings) obj);
        }

        public override int GetHashCode()
        {
            // Multiply-and-xor with 397, where unchecked lets overflow wrap. With defaults, the
            // first step gives 5 * 397 = 1985 before the preset is xored in.
            unchecked
            {
                var hashCode = _defaultSlideDuration;
                hashCode = (hashCode * 397) ^ (int) _exportVideoPreset;
                hashCode = (hashCode * 397) ^ _framesPerSecond;
                hashCode = (hashCode * 397) ^ _quality;
                hashCode = (hashCode * 397) ^ UseTimingsAndNarrations.GetHashCode();
                hashCode = (hashCode * 397) ^ VertResolution;
                return hashCode;
            }
        }
    }
}
