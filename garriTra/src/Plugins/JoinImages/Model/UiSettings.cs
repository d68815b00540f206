/*
 * Stores the layout options for joining images: output width, images per row, outer and inner
 * margins, header, footer and blank-fill flags, background brush, a spin value and the chosen
 * watermark kind. Fixed ranges, steps and display formats for the editing controls are exposed as
 * read-only properties. Because the class is a DataContract, Newtonsoft.Json serializes only the
 * DataMember properties and rebuilds instances through the JsonConstructor. Most setters go
 * through SetProperty, so bound views see each change.
 */
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace garriTra.Plugins.JoinImages.Model
{
    [DataContract]
    public class UiSettings : MvxNotifyPropertyChanged
    {
        private System.Windows.Media.SolidColorBrush mBackground;

        private bool mFillWithBlank = false;

        private int mHorizontalCount;

        /// <summary>
        /// No value is given here, so the maximum stays 0 until assigned; unlike the other bounds
        /// it has a setter and can change at runtime.
        /// </summary>
        private int mHorizontalCountMaximum;

        private int mHorizontalCountMinimum;

        /// <summary>
        /// Starts at 0 and is only changed from outside this class.
        /// </summary>
        private int mHorizontalCountValid = 0;

        private int mImageWidth;

        private bool mIncludeFooter = false;

        private bool mIncludeHeader = false;

        private int mInnerMarginValue;

        private int mOuterMarginValue;

        private int mSpinValue;

        /// <summary>
        /// These limits are only exposed, not enforced. The ImageWidth and margin setters accept
        /// any value, including ones outside 350–5000 px or 0–10 mm.
        /// </summary>
        private readonly int mImageWidthMaximum = 5000;

        private readonly int mImageWidthMinimum = 350;

        private readonly int mImageWidthInterval = 1;

        private readonly string mImageWidthStringFormat = "{0}px";

        private readonly int mHorizontalCountInterval = 1;

        private readonly string mHorizontalCountStringFormat = "{0}x";

        private readonly int mMarginValueMaximum = 10;

        private readonly int mMarginValueMinimum = 0;

        private readonly int mMarginValueInterval = 1;

        private readonly string mMarginValueStringFormat = "{0}mm";

        private WatermarkSettings.WatermarkSettingKind? mSelectedWatermarkKind = null;

        /// <summary>
        /// Any null argument falls back to a default. For example, new UiSettings() gives width
        /// 1200, one image per row, 3 mm margins on both sides, a white background and spin value
        /// 350. DataMember properties that are not constructor parameters are filled afterwards
        /// through their setters.
        /// </summary>
        [JsonConstructor]
        public UiSettings(int? imageWidth = null, int? horizontalCount = null, int? outerMarginValue = null, int? innerMarginValue = null, System.Windows.Media.SolidColorBrush background = null, int? spinValue = null)
        {
            mImageWidth = imageWidth ?? 1200;
            // A null, zero or negative count becomes 1, so for example -2 gives 1. This clamp
            // applies only at construction; the HorizontalCount setter does not repeat it.
            mHorizontalCount = horizontalCount == null || horizontalCount <= 0 ? 1 : (int)horizontalCount;
            mOuterMarginValue = outerMarginValue ?? 3;
            mInnerMarginValue = innerMarginValue ?? 3;
            mBackground = background ?? System.Windows.Media.Brushes.White;
            mSpinValue = spinValue ?? 350;

            // The fixed minimum of 1 matches the clamp applied to HorizontalCount above.
            mHorizontalCountMinimum = 1;
        }

        [DataMember]
        public int ImageWidth { get => mImageWidth; set => SetProperty(ref mImageWidth, value); }

        public int ImageWidthMaximum => mImageWidthMaximum;

        public int ImageWidthMinimum => mImageWidthMinimum;

        public int ImageWidthInterval => mImageWidthInterval;

        public string ImageWidthStringFormat => mImageWidthStringFormat;

        [DataMember]
        public int HorizontalCount { get => mHorizontalCount; set => SetProperty(ref mHorizontalCount, value); }

        public int HorizontalCountMaximum { get => mHorizontalCountMaximum; set => SetProperty(ref mHorizontalCountMaximum, value); }

        public int HorizontalCountMinimum { get => mHorizontalCountMinimum; set => SetProperty(ref mHorizontalCountMinimum, value); }

        public int HorizontalCountValid { get => mHorizontalCountValid; set => SetProperty(ref mHorizontalCountValid, value); }

        public int HorizontalCountInterval => mHorizontalCountInterval;

        public string HorizontalCountStringFormat => mHorizontalCountStringFormat;

        [DataMember]
        public bool IncludeHeader { get => mIncludeHeader; set => SetProperty(ref mIncludeHeader, value); }

        [DataMember]
        public bool IncludeFooter { get => mIncludeFooter; set => SetProperty(ref mIncludeFooter, value); }

        [DataMember]
        public bool FillWithBlank { get => mFillWithBlank; set => SetProperty(ref mFillWithBlank, value); }

        [DataMember]
        public int OuterMarginValue { get => mOuterMarginValue; set => SetProperty(ref mOuterMarginValue, value); }

        [DataMember]
        public int InnerMarginValue { get => mInnerMarginValue; set => SetProperty(ref mInnerMarginValue, value); }

        public int MarginValueMaximum => mMarginValueMaximum;

        public int MarginValueMinimum => mMarginValueMinimum;

        public int MarginValueInterval => mMarginValueInterval;

        public string MarginValueStringFormat => mMarginValueStringFormat;

        [DataMember]
        public int SpinValue { get => mSpinValue; set => SetProperty(ref mSpinValue, value); }

        [DataMember]
        public System.Windows.Media.SolidColorBrush Background { get => mBackground; set => SetProperty(ref mBackground, value); }

        [DataMember]
        public WatermarkSettings.WatermarkSettingKind? SelectedWatermarkKind { get => mSelectedWatermarkKind; set => mSelectedWatermarkKind = value; }
    }
}
