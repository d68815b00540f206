/*
 * Builds theme-slot colours, each a theme colour index plus a brightness offset, and writes them
 * into Office colour formats as ObjectThemeColor, Brightness and TintAndShade. GenerateThemeColors
 * reads a ThemeColorScheme and yields ten slots at six brightness levels. For each one it computes
 * a preview Brush by shifting the slot's HSL lightness. Base-class equality compares slot,
 * brightness and tint, so the preview brush has no effect on it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Media;
using garriTra.Helpers.ColorHelper;
using Microsoft.Office.Core;
using ColorFormat = Microsoft.Office.Core.ColorFormat;

namespace garriTra.Models.Color
{
    /// <summary>
    /// 表示文档中的主题系统使用的颜色
    /// </summary>
    [DataContract]
    public class OfficeThemeColor : OfficeColor
    {
        private double _brightness;
        private MsoThemeColorIndex _objectThemeColor;
        private double _tintAndShade;

        /// <summary>
        /// Brightness offsets for each level in each slot group; index 0 is the unmodified colour,
        /// and any brightnessIndex outside 0 to 5 throws IndexOutOfRangeException.
        /// </summary>
        private static readonly double[] DarkBrightnessValues = { 0, 0.5, 0.35, 0.25, 0.15, 0.05 };
        private static readonly double[] LightBrightnessValues = { 0, -0.05, -0.15, -0.25, -0.35, -0.5 };
        private static readonly double[] AccentBrightnessValues = { 0, 0.8, 0.6, 0.4, -0.25, -0.5 };

        public OfficeThemeColor()
        {
            Type = OfficeColorType.ThemeColor;
        }

        /// <summary>
        /// 创建一个新的主题颜色对象
        /// </summary>
        /// <param name="themeColor">对应的主题颜色</param>
        /// <param name="brightnessIndex">亮度等级</param>
        public OfficeThemeColor(ThemeColor themeColor, int brightnessIndex = 0)
        {
            Type = OfficeColorType.ThemeColor;
            // A plain numeric cast: both enums number Dark1 through FollowedHyperlink as 1 to 12,
            // so msoThemeAccent1 (5) becomes msoThemeColorAccent1 (5).
            ObjectThemeColor = (MsoThemeColorIndex) themeColor.ThemeColorSchemeIndex;
            double realBrightness;
            double hslValue;

            switch (themeColor.ThemeColorSchemeIndex)
            {
                case MsoThemeColorSchemeIndex.msoThemeDark1:
                case MsoThemeColorSchemeIndex.msoThemeDark2:
                    realBrightness = DarkBrightnessValues[brightnessIndex];
                    // Dark slots get lighter, and the brightness itself becomes the lightness, so
                    // level 1 gives lightness 0.5.
                    hslValue = realBrightness <= 0 ? 0 : realBrightness;
                    break;
                case MsoThemeColorSchemeIndex.msoThemeLight1:
                case MsoThemeColorSchemeIndex.msoThemeLight2:
                    realBrightness = LightBrightnessValues[brightnessIndex];
                    // Light slots get darker: level 2 has brightness -0.15, which gives lightness
                    // 0.85.
                    hslValue = realBrightness >= 0 ? 1 : realBrightness + 1;
                    break;

                case MsoThemeColorSchemeIndex.msoThemeAccent1:
                case MsoThemeColorSchemeIndex.msoThemeAccent2:
                case MsoThemeColorSchemeIndex.msoThemeAccent3:
                case MsoThemeColorSchemeIndex.msoThemeAccent4:
                case MsoThemeColorSchemeIndex.msoThemeAccent5:
                case MsoThemeColorSchemeIndex.msoThemeAccent6:
                    realBrightness = AccentBrightnessValues[brightnessIndex];
                    // Accents move both ways from 0.6: brightness 0.8 gives 0.6 + 0.32 = 0.92, and
                    // brightness -0.25 gives 0.6 × 0.75 = 0.45.
                    hslValue = realBrightness <= 0 ? 0.6 * (realBrightness + 1) : 0.6 + 0.4 * realBrightness;
                    break;
                default:
                    // Any other slot, such as the hyperlink slots, uses the accent table and
                    // formula.
                    realBrightness = AccentBrightnessValues[brightnessIndex];
                    hslValue = realBrightness <= 0 ? 0.6 * (realBrightness + 1) : 0.6 + 0.4 * realBrightness;
                    break;
            }

            Brightness = realBrightness;
            TintAndShade = 0;
            // Level 0 keeps the theme's own RGB unchanged, and hslValue is not used there.
            if (realBrightness.Equals(0))
            {
                Brush = Rgb.FromLong(themeColor.RGB).ToBrush();
            }
            else
            {
                var hsl = Rgb.FromLong(themeColor.RGB).ToHsl();
                hsl.Lightness = hslValue;
                Brush = hsl.ToRgb().ToBrush();
            }

            // Only the base level counts as a main colour.
            IsMainColor = realBrightness.Equals(0);
        }

        /// <summary>
        /// Sets no Brush and leaves IsMainColor false; the brightness is stored as given, with no
        /// range check.
        /// </summary>
        public OfficeThemeColor(MsoThemeColorIndex objectThemeColor, double brightness)
        {
            Type = OfficeColorType.ThemeColor;
            ObjectThemeColor = objectThemeColor;
            TintAndShade = 0;
            Brightness = brightness;
        }

        #region 数据契约属性

        /// <summary>
        /// 色调和阴影等级
        /// </summary>
        [DataMember]
        public double TintAndShade
        {
            get { return _tintAndShade; }
            set { Set(() => TintAndShade, ref _tintAndShade, value); }
        }

        /// <summary>
        /// 亮度
        /// </summary>
        [DataMember]
        public double Brightness
        {
            get { return _brightness; }
            set { Set(() => Brightness, ref _brightness, value); }
        }

        /// <summary>
        /// 颜色索引
        /// </summary>
        [DataMember]
        public MsoThemeColorIndex ObjectThemeColor
        {
            get { return _objectThemeColor; }
            set { Set(() => ObjectThemeColor, ref _objectThemeColor, value); }
        }

        #endregion

        protected override void UpdateOfficeColor(dynamic colorFormat)
        {
            // Brightness and TintAndShade are narrowed from double to float before the late-bound
            // assignment.
            colorFormat.ObjectThemeColor = ObjectThemeColor;
            colorFormat.Brightness = (float) Brightness;
            colorFormat.TintAndShade = (float) TintAndShade;
        }

        public static IEnumerable<OfficeThemeColor> GenerateThemeColors(ThemeColorScheme themeColorScheme)
        {
            var themeColorValues = new List<MsoThemeColorSchemeIndex>()
            {
                MsoThemeColorSchemeIndex.msoThemeLight1,
                MsoThemeColorSchemeIndex.msoThemeDark1,
                MsoThemeColorSchemeIndex.msoThemeLight2,
                MsoThemeColorSchemeIndex.msoThemeDark2,
                MsoThemeColorSchemeIndex.msoThemeAccent1,
                MsoThemeColorSchemeIndex.msoThemeAccent2,
                MsoThemeColorSchemeIndex.msoThemeAccent3,
                MsoThemeColorSchemeIndex.msoThemeAccent4,
                MsoThemeColorSchemeIndex.msoThemeAccent5,
                MsoThemeColorSchemeIndex.msoThemeAccent6
            };
            // Brightness is the outer loop, so the 60 results come level by level, and the first
            // ten are the base colours in the listed slot order. The query is deferred, and the
            // inner Select calls themeColorScheme.Colors again at every level.
            return from brightnessIndex in Enumerable.Range(0, 6)
                   from themeColor in themeColorValues.Select(themeColorScheme.Colors)
                   select new OfficeThemeColor(themeColor, brightnessIndex);
        }
    }
}
