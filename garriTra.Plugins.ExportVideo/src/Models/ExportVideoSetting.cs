/*
 * Holds the video export options (vertical resolution, frames per second, quality, default slide
 * duration, whether to use timings and narrations, and whether to open the output folder when
 * done) as a bindable MvvmCross view model. Each option also exposes a fixed minimum, maximum,
 * step and display format that are set in both constructors and cannot change afterwards. The
 * options are kept between sessions as one JSON string in a user-scoped application setting.
 * SaveSetting writes that string, and LoadSetting reads it back into an existing instance.
 * Equality and hashing look only at five of the option values.
 */
using System;
using System.Runtime.Serialization;
using garriTra.Plugins.ExportVideo.Properties;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace garriTra.Plugins.ExportVideo.Models
{
    /// <summary>
    /// With DataContract on the class, Json.NET serializes only members marked DataMember, so the
    /// preset and all range and format properties stay out of the saved JSON.
    /// </summary>
    [DataContract]
    public class ExportVideoSetting : MvxViewModel
    {

        #region Private Fields
        private int _defaultSlideDuration;
        /// <summary>
        /// This field has no DataMember, so after a save and a load the preset keeps whatever value
        /// the constructor gave it.
        /// </summary>
        private ExportVideoPreset _exportVideoPreset;
        private int _framesPerSecond;
        private bool _IsOpenExploreAfterDone;
        private int _quality;
        private bool _useTimingsAndNarrations;
        private int _vertResolution;
        #endregion

        public ExportVideoSetting()
        {
            // These are the bounds and step sizes a UI control can bind to, for example 480 to
            // 1920 in steps of 1 for resolution.
            _vertResolutionMinimum = 480;
            _vertResolutionMaximum = 1920;
            _vertResolutionInterval = 1;
            _vertResolutionStringFormat = "{0:0}";

            _framesPerSecondMinimum = 1;
            _framesPerSecondMaximum = 30;
            _framesPerSecondInterval = 1;
            _framesPerSecondStringFormat = "{0:0}";

            _qualityMinimum = 1;
            _qualityMaximum = 100;
            _qualityInterval = 1;
            // The quality format adds a percent sign, so a value of 75 is shown as "75%".
            _qualityStringFormat = "{0:0}%";

            _defaultSlideDurationMinimum = 1;
            _defaultSlideDurationMaximum = 30;
            _defaultSlideDurationInterval = 1;
            _defaultSlideDurationStringFormat = "{0:0}";

            // The defaults are 30 fps, full quality, 5 per slide and 720 vertical resolution, and
            // each lies inside its range above.
            _framesPerSecond = 30;
            _quality = 100;
            _defaultSlideDuration = 5;
            _vertResolution = 720;
            _useTimingsAndNarrations = true;
            _exportVideoPreset = ExportVideoPreset.Custom;
            _IsOpenExploreAfterDone = true;
        }

        /// <summary>
        /// The values are stored as given, without checking them against the minimum and maximum
        /// properties.
        /// </summary>
        public ExportVideoSetting(ExportVideoPreset exportVideoPreset, int vertResolution, int framesPerSecond, int quality, int defaultSlideDuration, bool useTimingsAndNarrations, bool isOpenExploreAfterDone)
        {
            _vertResolutionMinimum = 480;
            _vertResolutionMaximum = 1920;
            _vertResolutionInterval = 1;
            _vertResolutionStringFormat = "{0:0}";

            _framesPerSecondMinimum = 1;
            _framesPerSecondMaximum = 30;
            _framesPerSecondInterval = 1;
            _framesPerSecondStringFormat = "{0:0}";

            _qualityMinimum = 1;
            _qualityMaximum = 100;
            _qualityInterval = 1;
            _qualityStringFormat = "{0:0}%";

            _defaultSlideDurationMinimum = 1;
            _defaultSlideDurationMaximum = 30;
            _defaultSlideDurationInterval = 1;
            _defaultSlideDurationStringFormat = "{0:0}";

            _exportVideoPreset = exportVideoPreset;
            _vertResolution = vertResolution;
            _framesPerSecond = framesPerSecond;
            _quality = quality;
            _defaultSlideDuration = defaultSlideDuration;
            _useTimingsAndNarrations = useTimingsAndNarrations;
            _IsOpenExploreAfterDone = isOpenExploreAfterDone;
        }

        public ExportVideoPreset ExportVideoPreset
        {
            get => _exportVideoPreset;
            // SetProperty stores the value and raises a change notification only when the new
            // value differs from the old one.
            set => SetProperty(ref _exportVideoPreset, value);
        }
        [DataMember]
        public int VertResolution
        {
            get => _vertResolution;
            set => SetProperty(ref _vertResolution, value);
        }

        private readonly int _vertResolutionMinimum;

        public int VertResolutionMinimum => _vertResolutionMinimum;

        private readonly int _vertResolutionMaximum;

        public int VertResolutionMaximum => _vertResolutionMaximum;

        private readonly int _vertResolutionInterval;

        public int VertResolutionInterval => _vertResolutionInterval;

        private readonly string _vertResolutionStringFormat;

        public string VertResolutionStringFormat => _vertResolutionStringFormat;
        [DataMember]
        public int FramesPerSecond
        {
            get => _framesPerSecond;
            set => SetProperty(ref _framesPerSecond, value);
        }

        private readonly int _framesPerSecondMinimum;

        public int FramesPerSecondMinimum => _framesPerSecondMinimum;

        private readonly int _framesPerSecondMaximum;

        public int FramesPerSecondMaximum => _framesPerSecondMaximum;

        private readonly int _framesPerSecondInterval;

        public int FramesPerSecondInterval => _framesPerSecondInterval;

        private readonly string _framesPerSecondStringFormat;

        public string FramesPerSecondStringFormat => _framesPerSecondStringFormat;
        [DataMember]
        public int Quality
        {
            get => _quality;
            set => SetProperty(ref _quality, value);
        }

        private readonly int _qualityMinimum;

        public int QualityMinimum => _qualityMinimum;

        private readonly int _qualityMaximum;

        public int QualityMaximum => _qualityMaximum;

        private readonly int _qualityInterval;

        public int QualityInterval => _qualityInterval;

        private readonly string _qualityStringFormat;

        public string QualityStringFormat => _qualityStringFormat;
        [DataMember]
        public int DefaultSlideDuration
        {
            get => _defaultSlideDuration;
            set => SetProperty(ref _defaultSlideDuration, value);
        }

        private readonly int _defaultSlideDurationMinimum;

        public int DefaultSlideDurationMinimum => _defaultSlideDurationMinimum;

        private readonly int _defaultSlideDurationMaximum;

        public int DefaultSlideDurationMaximum => _defaultSlideDurationMaximum;

        private readonly int _defaultSlideDurationInterval;

        public int DefaultSlideDurationInterval => _defaultSlideDurationInterval;

        private readonly string _defaultSlideDurationStringFormat;

        public string DefaultSlideDurationStringFormat => _defaultSlideDurationStringFormat;
        [DataMember]
        public bool UseTimingsAndNarrations
        {
            get => _useTimingsAndNarrations;
            set => SetProperty(ref _useTimingsAndNarrations, value);
        }
        [DataMember]
        public bool IsOpenExploreAfterDone
        {
            get => _IsOpenExploreAfterDone;
            set => SetProperty(ref _IsOpenExploreAfterDone, value);
        }

        /// <summary>
        /// The JSON produced here is also the persisted form, because SaveSetting stores this
        /// string.
        /// </summary>
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public void LoadSetting()
        {
            // LoadSetting fills the current instance rather than building a new one, so any value
            // missing from the JSON keeps its present value.
            var saveData = Settings.Default.ExportVideoCustomSetting;
            // An empty or whitespace string means nothing has been saved yet, and the constructor
            // defaults stay in place.
            if (string.IsNullOrWhiteSpace(saveData))
                return;
            try
            {
                // PopulateObject assigns through the public setters, so bound views get change
                // notifications for each value it loads.
                JsonConvert.PopulateObject(saveData, this);
            }
            catch (Exception)
            {
                // reset setting应对异常情况
                Settings.Default.ExportVideoCustomSetting = null;
                // If parsing fails, the stored string is cleared and saved so the same bad data is
                // not read again. Values assigned before the failure may still remain on this
                // instance.
                Settings.Default.Save();
            }
        }

        public void SaveSetting()
        {
            // The Save call is needed because assigning to the setting changes it only in memory.
            Settings.Default.ExportVideoCustomSetting = ToString();
            Settings.Default.Save();

        }

        /// <summary>
        /// Two settings are equal when frames per second, timings flag, quality, slide duration and
        /// resolution all match. The preset and the open-explorer flag are ignored here.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is ExportVideoSetting setting)
            {
                // The absolute difference is above zero for any mismatch, so any difference
                // returns false.
                if (Math.Abs(setting.FramesPerSecond - FramesPerSecond) > 0)
                    return false;
                if (setting.UseTimingsAndNarrations != UseTimingsAndNarrations)
                    return false;
                if (Math.Abs(setting.Quality - Quality) > 0)
                    return false;
                if (Math.Abs(setting.DefaultSlideDuration - DefaultSlideDuration) > 0)
                    return false;
                if (Math.Abs(setting.VertResolution - VertResolution) > 0)
                    return false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// This overload also compares the preset, but not the open-explorer flag.
        /// </summary>
        protected bool Equals(ExportVideoSetting other)
        {
            return _framesPerSecond == other._framesPerSecond && _useTimingsAndNarrations == other._useTimingsAndNarrations && _quality == other._quality && _defaultSlideDuration == other._defaultSlideDuration && _vertResolution == other._vertResolution && _exportVideoPreset == other._exportVideoPreset;
        }

        public override int GetHashCode()
        {
            // Unchecked lets the repeated multiplication by 397 wrap around instead of throwing on
            // overflow.
            unchecked
            {
                // The hash mixes the same five values that Equals(object) compares, so settings
                // that are equal get equal hashes. For example, 30 fps with timings on gives
                // 30*397 ^ 1 = 11911 after the first step.
                var hashCode = FramesPerSecond;
                hashCode = (hashCode * 397) ^ UseTimingsAndNarrations.GetHashCode();
                hashCode = (hashCode * 397) ^ Quality;
                hashCode = (hashCode * 397) ^ DefaultSlideDuration;
                hashCode = (hashCode * 397) ^ VertResolution;
                return hashCode;
            }
        }
    }
}
