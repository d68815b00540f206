/*
 * Holds the video export parameters as an MvvmLight view model, where every property setter goes
 * through Set so bound views receive change notifications. The values persist as JSON in the
 * application settings: SaveSetting stores the ToString output, and LoadSetting fills this same
 * instance back from that text. If the stored text cannot be applied, LoadSetting erases it. The
 * public Equals and GetHashCode use the five numeric and boolean values, while the protected typed
 * Equals also compares the preset.
 */
using GalaSoft.MvvmLight;
using garriTra.Plugins.ExportVideo.Properties;
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace garriTra.Plugins.ExportVideo.ViewModels
{
    /// <summary>
    /// With DataContract on the class, Json.NET switches to opt-in and only reads and writes
    /// properties marked DataMember, so ExportVideoPreset and the ViewModelBase members stay out of
    /// the JSON.
    /// </summary>
    [DataContract]
    public class ExportVideoSetting : ViewModelBase
    {
        private int _framesPerSecond;
        private ExportVideoPreset _exportVideoPreset;
        private int _quality;
        private int _defaultSlideDuration;
        private bool _useTimingsAndNarrations;
        private int _vertResolution;

        /// <summary>
        /// Defaults are 30 frames per second, quality 100, slide duration 5, vertical resolution
        /// 720, timings and narrations on, and the Custom preset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExportVideoSetting()
        {
            _framesPerSecond = 30;
            _quality = 100;
            _defaultSlideDuration = 5;
            _vertResolution = 720;
            _useTimingsAndNarrations = true;
            _exportVideoPreset = ExportVideoPreset.Custom;
        }

        /// <summary>
        /// Stores each argument exactly as given, with no range checks.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ExportVideoSetting(ExportVideoPreset exportVideoPreset, int vertResolution, int framesPerSecond, int quality, int defaultSlideDuration, bool useTimingsAndNarrations)
        {
            _exportVideoPreset = exportVideoPreset;
            _vertResolution = vertResolution;
            _framesPerSecond = framesPerSecond;
            _quality = quality;
            _defaultSlideDuration = defaultSlideDuration;
            _useTimingsAndNarrations = useTimingsAndNarrations;
        }

        /// <summary>
        /// The preset has no DataMember, so it only lives in memory: LoadSetting never changes it
        /// and the saved JSON never holds it.
        /// </summary>
        public ExportVideoPreset ExportVideoPreset
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _exportVideoPreset;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { Set(() => ExportVideoPreset, ref _exportVideoPreset, value); }
        }

        [DataMember]
        public int VertResolution
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _vertResolution;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { Set(() => VertResolution, ref _vertResolution, value); }
        }

        [DataMember]
        public int FramesPerSecond
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _framesPerSecond;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { Set(() => FramesPerSecond, ref _framesPerSecond, value); }
        }

        [DataMember]
        public int Quality
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _quality;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { Set(() => Quality, ref _quality, value); }
        }

        [DataMember]
        public int DefaultSlideDuration
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _defaultSlideDuration;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { Set(() => DefaultSlideDuration, ref _defaultSlideDuration, value); }
        }

        [DataMember]
        public bool UseTimingsAndNarrations
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _useTimingsAndNarrations;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { Set(() => UseTimingsAndNarrations, ref _useTimingsAndNarrations, value); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // Returns the DataMember properties as JSON, e.g. the defaults give VertResolution
            // 720, FramesPerSecond 30, Quality 100, DefaultSlideDuration 5,
            // UseTimingsAndNarrations true.
            return JsonConvert.SerializeObject(this);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadSetting()
        {
            var setting = Settings.Default.ExportVideoCustomSetting;
            // A null, empty or whitespace-only stored value leaves the current values untouched.
            if (string.IsNullOrWhiteSpace(setting))
                return;
            try
            {
                // PopulateObject assigns through the property setters, so change notifications
                // fire. Any key missing from the JSON keeps its current value.
                JsonConvert.PopulateObject(setting, this);
            }
            catch (Exception)
            {
                // Clearing and saving the bad string makes the next LoadSetting return early.
                // Properties assigned before the exception keep their new values.
                Settings.Default.ExportVideoCustomSetting = null;
                Settings.Default.Save();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveSetting()
        {
            // Save persists the JSON, so LoadSetting can read it in a later run.
            Settings.Default.ExportVideoCustomSetting = ToString();
            Settings.Default.Save();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            // A null or non-ExportVideoSetting argument returns false.
            if (!(obj is ExportVideoSetting))
                return false;
            ExportVideoSetting other = (ExportVideoSetting) obj;
            // Abs of the difference is above zero exactly when the two values differ, e.g. 30 and
            // 25 give 5, so the result is false.
            if (Math.Abs(other.FramesPerSecond - FramesPerSecond) > 0)
                return false;
            if (other.UseTimingsAndNarrations != UseTimingsAndNarrations)
                return false;
            if (Math.Abs(other.Quality - Quality) > 0)
                return false;
            if (Math.Abs(other.DefaultSlideDuration - DefaultSlideDuration) > 0)
                return false;
            if (Math.Abs(other.VertResolution - VertResolution) > 0)
                return false;
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool Equals(ExportVideoSetting other)
        {
            // Unlike the public override, this also requires the presets to match.
            return _framesPerSecond == other._framesPerSecond && _useTimingsAndNarrations == other._useTimingsAndNarrations && _quality == other._quality && _defaultSlideDuration == other._defaultSlideDuration && _vertResolution == other._vertResolution && ExportVideoPreset == other.ExportVideoPreset;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            unchecked
            {
                // Each step multiplies by 397 and XORs in the next value. The arithmetic is
                // unchecked, so overflow wraps around instead of throwing. The preset is left out,
                // which keeps the hash consistent with the public Equals.
                var hashCode = _framesPerSecond;
                hashCode = (hashCode * 397) ^ _useTimingsAndNarrations.GetHashCode();
                hashCode = (hashCode * 397) ^ _quality;
                hashCode = (hashCode * 397) ^ _defaultSlideDuration;
                hashCode = (hashCode * 397) ^ _vertResolution;
                return hashCode;
            }
        }
    }
  
}
