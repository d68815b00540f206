/*
 * Holds the layout choices for joined images (width, count per row, margins, header and footer
 * flags, blank filling, background and watermark kind) and raises change notifications through
 * SetProperty so bound controls update. The DataMember properties are persisted as JSON and
 * rebuilt through the annotated constructor. The limits, step sizes and display formats are fixed
 * in that constructor and only exposed for the editing controls. Because of DataContract, members
 * without DataMember are left out of serialization.
 */
using System.Runtime.Serialization;
using System.Windows;
using garriTra.Plugins.JoinImages.Helpers;
using garriTra.Plugins.JoinImages.Model.WatermarkSettings;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace garriTra.Plugins.JoinImages.Model
{
    [DataContract]
    public class UiSettings : MvxNotifyPropertyChanged
    {
        private System.Windows.Media.SolidColorBrush _background;
        private bool _fillWithBlank;
        private int _horizontalCount;
        private int _horizontalCountMaximum;
        private int _horizontalCountMinimum;
        private int _horizontalCountValid;
        private int _imageWidth;
        private int _innerMarginValue;
        private bool _includeFooter;
        private bool _includeHeader;
        private int _outerMarginValue;
        private int _spinValue;

        private readonly int _maximumSpinValue;

        private readonly int _maximumImageWidth;
        private readonly int _minimumImageWidth;
        private readonly int _imageWidthInterval;
        private readonly string _imageWidthStringFormat;

        private readonly int _horizontalCountInterval;
        private readonly string _horizontalCountStringFormat;

        private readonly int _marginValueMaximum;
        private readonly int _marginValueMinimum;
        private readonly int _marginValueInterval;
        private readonly string _marginValueStringFormat;

        /// <summary>
        /// New settings start at width 1200, one per row, margins of 3, the fallback background and
        /// spin value 350. Only this path selects the Pattern watermark kind, so a deserialized
        /// object keeps whatever kind was stored, or null.
        /// </summary>
        public UiSettings() : this(1200, 1, 3, 3, null, 350)
        {
            SelectedWatermarkKind = WatermarkSettingKind.Pattern;
        }

        [JsonConstructor]
        public UiSettings(int imageWidth, int horizontalCount, int outerMarginValue, int innerMarginValue, System.Windows.Media.SolidColorBrush background, int spinValue)
        {
            // Fixed editor limits: width from 350 to 5000 in steps of 1; the format "{0:0}" shows
            // a value with no decimals, so 3.6 reads as 4.
            _maximumImageWidth = 5000;
            _minimumImageWidth = 350;
            _imageWidthInterval = 1;
            _imageWidthStringFormat = "{0:0}";

            _horizontalCountInterval = 1;
            _horizontalCountStringFormat = "{0:0}";

            _marginValueMaximum = 10;
            _marginValueInterval = 1;
            _marginValueStringFormat = "{0:0}";


            // Fields are set directly, so constructing or deserializing raises no change
            // notifications.
            _imageWidth = imageWidth;
            // A zero or negative count from stored data, for example 0 or -2, becomes 1, so the
            // stored count starts at 1 or more.
            _horizontalCount = horizontalCount <= 0
                ? 1
                : horizontalCount;
            _outerMarginValue = outerMarginValue;
            _innerMarginValue = innerMarginValue;
            // A missing brush in the stored data falls back to LightGray.
            _background = background ?? System.Windows.Media.Brushes.LightGray;
            _spinValue = spinValue;
            // The minimum is not a constructor argument; it starts at 1 and can be changed later
            // through its setter.
            _horizontalCountMinimum = 1;
        }

        [DataMember]
        public int ImageWidth
        {
            get => _imageWidth;
            set => SetProperty(ref _imageWidth, value);
        }

        public int ImageWidthMaximum => _maximumImageWidth;

        public int ImageWidthMinimum => _minimumImageWidth;

        public int ImageWidthInterval => _imageWidthInterval;

        public string ImageWidthStringFormat => _imageWidthStringFormat;

        [DataMember]
        public int HorizontalCount
        {
            get => _horizontalCount;
            set => SetProperty(ref _horizontalCount, value);
        }

        public int HorizontalCountMaximum
        {
            get => _horizontalCountMaximum;
            set => SetProperty(ref _horizontalCountMaximum, value);
        }

        public int HorizontalCountMinimum
        {
            get => _horizontalCountMinimum;
            set => SetProperty(ref _horizontalCountMinimum, value);
        }

        public int HorizontalCountValid
        {
            get => _horizontalCountValid;
            set => SetProperty(ref _horizontalCountValid, value);
        }

        public int HorizontalCountInterval => _horizontalCountInterval;

        public string HorizontalCountStringFormat => _horizontalCountStringFormat;

        [DataMember]
        public bool IncludeHeader
        {
            get => _includeHeader;
            set => SetProperty(ref _includeHeader, value);
        }

        [DataMember]
        public bool IncludeFooter
        {
            get => _includeFooter;
            set => SetProperty(ref _includeFooter, value);
        }

        [DataMember]
        public bool FillWithBlank
        {
            get => _fillWithBlank;
            set => SetProperty(ref _fillWithBlank, value);
        }

        [DataMember]
        public int OuterMarginValue
        {
            get => _outerMarginValue;
            set => SetProperty(ref _outerMarginValue, value);
        }

        [DataMember]
        public int InnerMarginValue
        {
            get => _innerMarginValue;
            set => SetProperty(ref _innerMarginValue, value);
        }

        public int MarginValueMaximum => _marginValueMaximum;

        public int MarginValueMinimum => _marginValueMinimum;

        public int MarginValueInterval => _marginValueInterval;

        public string MarginValueStringFormat => _marginValueStringFormat;

        [DataMember]
        public int SpinValue
        {
            get => _spinValue;
            set => SetProperty(ref _spinValue, value);
        }

        [DataMember]
        public System.Windows.Media.SolidColorBrush Background
        {
            get => _background;
            set => SetProperty(ref _background, value);
        }

        /// <summary>
        /// Plain auto-property: unlike the others, changing it raises no PropertyChanged.
        /// </summary>
        [DataMember]
        public WatermarkSettingKind? SelectedWatermarkKind { get; set; }
    }
}
