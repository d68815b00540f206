/*
 * Describes an Office theme colour by its scheme slot, brightness and tint-and-shade, and keeps a
 * brush for display. The interop and OpenXML constructors set the slot first. They then pick a
 * brightness from one of three tables by slot group and index, and build Brush from the source
 * colour, replacing its HSL lightness when brightness is non-zero. The four-argument constructor
 * takes all values as given. ApplyTo later writes the slot, brightness and tint-and-shade to a
 * PowerPoint or Office colour format.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using ColorSpaces.Converters;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Models.OfficeColor {
    /// <summary>
    /// 主题颜色
    /// </summary>
    [DataContract]
    public class OfficeThemeColor : OfficeColor {
        /// <summary>
        /// 主题颜色的明暗值列表（负数代表加暗，正数代表提亮）
        /// </summary>
        private static readonly double[] DarkBrightnesses = { 0.6, 0.4, 0.2, -0.05, -0.15, -0.25, -0.35, -0.5, 0.8, 0.6 };

        /// <summary>
        /// Shade是用加黑实现加深的效果。对原RGB值的256个值，处理结果输出为0-256*shade-value之间。色调shade为0%，256个结果值就都为0；色调为100%，则为原来的数值。
        /// </summary>
        private static readonly double[] LightBrightnesses = { 0d, 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.75, 0.9, 0.947, 0.7, 0.8 };

        /// <summary>
        /// Tint是用加白的方式实现提亮的效果，即色相保持不变，其他分量提高，变浅的效果。处理后的值范围在（color + (255-color)*tint）-255之间。色调tint为0%，即颜色值都变成（color + (255-color)*0%） = color，即原颜色；色调为100%，则颜色都为255，即白色。
        /// </summary>
        private static readonly double[] AccentBrightnesses = { 0d, -0.5, -0.25, 0.25, 0.5, 0.4, 0.35, 0.25, 0.1, -0.05, -0.25 };

        /// <summary>
        /// Maps DrawingML scheme colour element names to Office scheme indexes; the Color2Type
        /// constructor looks up its element's LocalName here, so any other name throws
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<string, MsoThemeColorSchemeIndex> ThemeColorIndexMap = new Dictionary<string, MsoThemeColorSchemeIndex> {
            { "dk1", MsoThemeColorSchemeIndex.msoThemeDark1 },
            { "lt1", MsoThemeColorSchemeIndex.msoThemeLight1 },
            { "dk2", MsoThemeColorSchemeIndex.msoThemeDark2 },
            { "lt2", MsoThemeColorSchemeIndex.msoThemeLight2 },
            { "accent1", MsoThemeColorSchemeIndex.msoThemeAccent1 },
            { "accent2", MsoThemeColorSchemeIndex.msoThemeAccent2 },
            { "accent3", MsoThemeColorSchemeIndex.msoThemeAccent3 },
            { "accent4", MsoThemeColorSchemeIndex.msoThemeAccent4 },
            { "accent5", MsoThemeColorSchemeIndex.msoThemeAccent5 },
            { "accent6", MsoThemeColorSchemeIndex.msoThemeAccent6 },
            { "hlink", MsoThemeColorSchemeIndex.msoThemeHyperlink },
            { "folHlink", MsoThemeColorSchemeIndex.msoThemeFollowedHyperlink },
        };

        /// <summary>
        /// Backing fields for the serialized properties below; the four-argument constructor writes
        /// them directly instead of through SetProperty.
        /// </summary>
        private double _brightness;

        private MsoThemeColorSchemeIndex _objectThemeColor;

        private double _tintAndShade;

        /// <inheritdoc />
        public OfficeThemeColor() : base(OfficeColorType.ThemeColor) {
        }

        /// <inheritdoc />
        public OfficeThemeColor(ThemeColor themeColor, int brightnessIndex = 0) : this() {
            var objectThemeColor = themeColor.ThemeColorSchemeIndex;
            ObjectThemeColor = objectThemeColor;
            // The interop RGB integer is converted to a colour space, which
            // UpdateBrushWithBrightness then lightens or darkens by brightnessIndex.
            var rgb = themeColor.RGB.ToRgb();
            UpdateBrushWithBrightness(rgb, objectThemeColor, brightnessIndex);
        }

        /// <inheritdoc />
        public OfficeThemeColor(Color2Type color, int brightnessIndex = 0) : this() {
            var objectThemeColor = ThemeColorIndexMap[color.LocalName];
            ObjectThemeColor = objectThemeColor;
            // Only the first child present among HSL, hex RGB, percentage RGB and system colour is
            // used; if none is present, or the HSL percentages fail to parse, colorSpace stays
            // null.
            ColorSpaces.IColorSpace colorSpace = null;
            if (color.HslColor != null) {
                var hslColor = color.HslColor;
                // DrawingML hue is in 60000ths of a degree, so 21600000 becomes 360.
                var hue = hslColor.HueValue.Value / 60000d;
                // Text such as "50%" loses its trailing sign and is divided by 100, giving 0.5.
                if (double.TryParse(hslColor.SatValue.InnerText.TrimEnd('%'), out var saturation)
                    && double.TryParse(hslColor.LumValue.InnerText.TrimEnd('%'), out var luminance)) {
                    colorSpace = new ColorSpaces.Hsl(hue, saturation / 100, luminance / 100);
                }
            } else if (color.RgbColorModelHex != null) {
                colorSpace = HexConverter.ToRgb(color.RgbColorModelHex.Val.Value);
            } else if (color.RgbColorModelPercentage != null) {
                var rgbColorModelPercentage = color.RgbColorModelPercentage;
                // Each portion is scaled from 0–100 to 0–255, so 50 gives 127.5; components stay
                // unrounded.
                var red = rgbColorModelPercentage.RedPortion.Value / 100d * 255d;
                var green = rgbColorModelPercentage.GreenPortion.Value / 100d * 255d;
                var blue = rgbColorModelPercentage.BluePortion.Value / 100d * 255d;
                colorSpace = new ColorSpaces.Rgb(red, green, blue);
            } else if (color.SystemColor != null) {
                // System colours use their LastColor hex value like a plain hex colour.
                colorSpace = HexConverter.ToRgb(color.SystemColor.LastColor.Value);
            }
            UpdateBrushWithBrightness(colorSpace, objectThemeColor, brightnessIndex);
        }

        /// <inheritdoc />
        public OfficeThemeColor(MsoThemeColorSchemeIndex objectThemeColor, double brightness, double tintAndShade, System.Windows.Media.SolidColorBrush brush) : this() {
            _objectThemeColor = objectThemeColor;
            _brightness = brightness;
            _tintAndShade = tintAndShade;
            Brush = brush;
        }

        [DataMember]
        public double TintAndShade {
            get => _tintAndShade;
            set => SetProperty(ref _tintAndShade, value);
        }

        [DataMember]
        public double Brightness {
            get => _brightness;
            set => SetProperty(ref _brightness, value);
        }

        [DataMember]
        public MsoThemeColorSchemeIndex ObjectThemeColor {
            get => _objectThemeColor;
            set => SetProperty(ref _objectThemeColor, value);
        }

        /// <summary>
        /// Channel bytes come from Brush's current colour, so they follow whatever brush was last
        /// assigned.
        /// </summary>
        public byte Red => Brush.Color.R;

        public byte Green => Brush.Color.G;

        public byte Blue => Brush.Color.B;

        /// <summary>
        /// 更新<see cref="OfficeColor.Brush"/>的颜色和亮度（获取最接近的 <see cref="ColorSpaces.IColorSpace"/> 对象）
        /// </summary>
        /// <param name="colorSpace">颜色空间</param>
        /// <param name="themeColor"></param>
        /// <param name="brightnessIndex">亮度索引</param>
        private void UpdateBrushWithBrightness(ColorSpaces.IColorSpace colorSpace, MsoThemeColorSchemeIndex themeColor, int brightnessIndex) {
            //判断是否为暗色，变暗是使用黑色变暗（黑色渐变）、变亮使用白色变亮（白色渐变）
            //https://support.office.com/zh-cn/article/%E4%BD%BF%E7%94%A8-rgb-%E9%A2%9C%E8%89%B2%E5%AE%9A%E4%B9%89%E5%8F%AF%E8%87%AA%E5%AE%9A%E4%B9%89%E7%9A%84%E4%B8%BB%E9%A2%98%E8%89%B2-75439cb6-3d56-47af-bc11-81bdf5e4dd38#bmthemecolorshades
            //Shade是用加黑实现加深的效果。对原RGB值的256个值，处理结果输出为0-256*shade-value之间。色调shade为0%，256个结果值就都为0；色调为100%，则为原来的数值。
            //Tint是用加白的方式实现提亮的效果，即色相保持不变，其他分量提高，变浅的效果。处理后的值范围在（color + (255-color)*tint）-255之间。色调tint为0%，即颜色值都变成（color + (255-color)*0%） = color，即原颜色；色调为100%，则颜色都为255，即白色。
            double brightness;
            // Dark slots read DarkBrightnesses (10 entries), light slots LightBrightnesses (12)
            // and every other slot AccentBrightnesses (11); an index past the chosen table throws
            // IndexOutOfRangeException. tintAndShade becomes the HSL lightness below.
            double tintAndShade;
            switch (themeColor) {
                case MsoThemeColorSchemeIndex.msoThemeDark1:
                case MsoThemeColorSchemeIndex.msoThemeDark2:
                    brightness = DarkBrightnesses[brightnessIndex];
                    // Dark index 0 gives brightness 0.6 and lightness 0.6; index 3 gives -0.05, so
                    // lightness 0.
                    tintAndShade = brightness <= 0 ? 0 : brightness;
                    break;
                case MsoThemeColorSchemeIndex.msoThemeLight1:
                case MsoThemeColorSchemeIndex.msoThemeLight2:
                    brightness = LightBrightnesses[brightnessIndex];
                    // Light index 1 gives brightness 0.1 and lightness 1; a negative brightness b
                    // would give 1 + b.
                    tintAndShade = brightness >= 0 ? 1 : brightness + 1;
                    break;
                default:
                    brightness = AccentBrightnesses[brightnessIndex];
                    // Negative brightness scales 0.6 down toward 0 and positive raises it toward
                    // 1: index 1 (-0.5) gives 0.3, index 3 (0.25) gives 0.7.
                    tintAndShade = brightness <= 0 ? 0.6 * (brightness + 1) : 0.6 + 0.4 * brightness;
                    break;
            }
            // Zero brightness, found at index 0 of the light and accent tables, keeps the source
            // colour as is; otherwise hue and saturation are kept and only lightness changes.
            if (brightness == 0) {
                Brush = colorSpace.ToRgb().CreateFrozenBrush();
            } else {
                var hsl = colorSpace.To<ColorSpaces.Hsl>();
                hsl.L = tintAndShade;
                Brush = hsl.ToRgb().CreateFrozenBrush();
            }
            // Brightness keeps the chosen table value, while TintAndShade is set to 0 whatever
            // lightness was used above.
            Brightness = brightness;
            TintAndShade = 0;
        }

        /// <inheritdoc />
        public override void ApplyTo(Microsoft.Office.Interop.PowerPoint.ColorFormat colorFormat) {
            // The theme index, brightness and tint are written in this order; the values are
            // narrowed to float for Office. Scheme and colour indexes share their numbers.
            colorFormat.ObjectThemeColor = (MsoThemeColorIndex)ObjectThemeColor;
            colorFormat.Brightness = (float)Brightness;
            colorFormat.TintAndShade = (float)TintAndShade;
        }

        /// <inheritdoc />
        public override void ApplyTo(Microsoft.Office.Core.ColorFormat colorFormat) {
            // The same three writes as the PowerPoint overload, for the Office core colour format.
            colorFormat.ObjectThemeColor = (MsoThemeColorIndex)ObjectThemeColor;
            colorFormat.Brightness = (float)Brightness;
            colorFormat.TintAndShade = (float)TintAndShade;
        }
    }
}
