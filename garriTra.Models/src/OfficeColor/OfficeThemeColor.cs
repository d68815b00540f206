/*
 * Describes an Office theme colour as a scheme slot plus a brightness step, and builds a preview
 * brush for it. The input comes either from a PowerPoint `ThemeColor` through its RGB value, or
 * from an Open XML scheme-colour element and whichever colour child that element holds.
 * `CalculateRgbAndBrightness` turns the brightness index into a signed `Brightness` value and a
 * target lightness. `UpdateOfficeColor` then writes the slot, `Brightness` and `TintAndShade` back
 * to an Office colour format.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using garriTra.Helpers;
using garriTra.Models.ColorSpaces;
using Microsoft.Office.Core;


namespace garriTra.Models.OfficeColor
{
    [DataContract]
    public class OfficeThemeColor : OfficeColor
    {
        private double _brightness;
        private MsoThemeColorSchemeIndex _objectThemeColor;
        private double _tintAndShade;
        /// <summary>
        /// Brightness steps for each group of slots, indexed from 0 to 5. Index 0 is 0 in all three
        /// tables, and 0 means the unmodified main colour. Any index outside 0 to 5 throws
        /// `IndexOutOfRangeException`.
        /// </summary>
        private static readonly double[] BrightnessIndexToBrightness0;
        private static readonly double[] BrightnessIndexToBrightness1;
        private static readonly double[] BrightnessIndexToBrightness2;

        /// <summary>
        /// Maps the element's local name to its scheme slot. A name that is not in this map makes
        /// the constructor throw `KeyNotFoundException`.
        /// </summary>
        private static readonly Dictionary<string, MsoThemeColorSchemeIndex> DrawingThemeColorValues =
            new Dictionary<string, MsoThemeColorSchemeIndex>
            {
                {"dk1", MsoThemeColorSchemeIndex.msoThemeDark1},
                {"lt1", MsoThemeColorSchemeIndex.msoThemeLight1},
                {"dk2", MsoThemeColorSchemeIndex.msoThemeDark2},
                {"lt2", MsoThemeColorSchemeIndex.msoThemeLight2},
                {"accent1", MsoThemeColorSchemeIndex.msoThemeAccent1},
                {"accent2", MsoThemeColorSchemeIndex.msoThemeAccent2},
                {"accent3", MsoThemeColorSchemeIndex.msoThemeAccent3},
                {"accent4", MsoThemeColorSchemeIndex.msoThemeAccent4},
                {"accent5", MsoThemeColorSchemeIndex.msoThemeAccent5},
                {"accent6", MsoThemeColorSchemeIndex.msoThemeAccent6},
                {"hlink", MsoThemeColorSchemeIndex.msoThemeHyperlink},
                {"folHlink", MsoThemeColorSchemeIndex.msoThemeFollowedHyperlink}
            };

        static OfficeThemeColor()
        {
            // Dark slots only get lighter, because their values are positive.
            BrightnessIndexToBrightness0 = new[] {0, 0.5, 0.35, 0.25, 0.15, 0.05};
            // Light slots only get darker, because their values are negative.
            BrightnessIndexToBrightness1 = new[] {0, -0.05, -0.15, -0.25, -0.35, -0.5};
            BrightnessIndexToBrightness2 = new[] {0, 0.8, 0.6, 0.4, -0.25, -0.5};
        }

        public OfficeThemeColor()
        {
            Type = OfficeColorType.ThemeColor;
        }

        public OfficeThemeColor(ThemeColor themeColor, int brightnessIndex = 0) : this()
        {
            var themeColorSchemeIndex = themeColor.ThemeColorSchemeIndex;
            ObjectThemeColor = themeColorSchemeIndex;
            var srgb = new ColorSpaceLong(themeColor.RGB);
            CalculateRgbAndBrightness(srgb, themeColorSchemeIndex, brightnessIndex);
        }

        public OfficeThemeColor(Color2Type color, int brightnessIndex = 0) : this()
        {
            var themeColorSchemeIndex = DrawingThemeColorValues[color.LocalName];
            ObjectThemeColor = themeColorSchemeIndex;
            IColorSpace colorSpace = null;
            if (color.HslColor != null)
            {
                var hslColor = color.HslColor;
                // Open XML angles are stored in 60000ths of a degree, so this gives the hue in
                // degrees.
                var h = hslColor.HueValue/60000.0;
                double sat, lum;
                // The trailing percent sign is removed before parsing. If either value fails to
                // parse, `colorSpace` stays null.
                if (double.TryParse(hslColor.SatValue.InnerText.TrimEnd('%'), out sat) &&
                    double.TryParse(hslColor.LumValue.InnerText.TrimEnd('%'), out lum))
                {
                    colorSpace = new Hsl(h, sat, lum);
                }
            }
            else if (color.RgbColorModelHex != null)
            {
                colorSpace = new ColorSpaceHex(color.RgbColorModelHex.Val).To<Hsl>();
            }
            else if (color.RgbColorModelPercentage != null)
            {
                var percentage = color.RgbColorModelPercentage;
                // Scales each portion by 255/100, so a portion of 50 gives 127.5.
                var r = percentage.RedPortion/100.0*255;
                var g = percentage.GreenPortion/100.0*255;
                var b = percentage.BluePortion/100.0*255;
                colorSpace = new Rgb(r, g, b).To<Hsl>();
            }
            else if (color.SystemColor != null)
            {
                // A system colour is taken from its `LastColor` hex value.
                colorSpace = new ColorSpaceHex(color.SystemColor.LastColor).To<Hsl>();
            }
            CalculateRgbAndBrightness(colorSpace, themeColorSchemeIndex, brightnessIndex);
        }

        [DataMember]
        public double TintAndShade { get { return _tintAndShade; } set { Set(() => TintAndShade, ref _tintAndShade, value); } }

        [DataMember]
        public double Brightness { get { return _brightness; } set { Set(() => Brightness, ref _brightness, value); } }

        [DataMember]
        public MsoThemeColorSchemeIndex ObjectThemeColor { get { return _objectThemeColor; } set { Set(() => ObjectThemeColor, ref _objectThemeColor, value); } }

        private void CalculateRgbAndBrightness(IColorSpace srgb, MsoThemeColorSchemeIndex themeColorSchemeIndex, int brightnessIndex)
        {
            double brightness;
            double horL;

            // `horL` is the target lightness as a fraction from 0 to 1.
            switch (themeColorSchemeIndex)
            {
                case MsoThemeColorSchemeIndex.msoThemeDark1:
                case MsoThemeColorSchemeIndex.msoThemeDark2:

                    brightness = BrightnessIndexToBrightness0[brightnessIndex];
                    // For a dark slot, the brightness itself becomes the lightness. Index 1 gives
                    // 0.5, which is 50% lightness.
                    horL = brightness <= 0 ? 0 : brightness;
                    break;

                case MsoThemeColorSchemeIndex.msoThemeLight1:
                case MsoThemeColorSchemeIndex.msoThemeLight2:
                    brightness = BrightnessIndexToBrightness1[brightnessIndex];
                    // For a light slot, the lightness drops from full. Index 5 gives -0.5, so the
                    // lightness is 1 - 0.5 = 0.5.
                    horL = brightness >= 0 ? 1 : brightness + 1;
                    break;

                default:
                    brightness = BrightnessIndexToBrightness2[brightnessIndex];
                    // Other slots are scaled around a lightness of 0.6. Index 1 gives 0.8, so the
                    // lightness is 0.6 + 0.32 = 0.92. Index 4 gives -0.25, so the lightness is 0.6
                    // × 0.75 = 0.45.
                    horL = brightness <= 0 ? 0.6 * (brightness + 1) : 0.6 + 0.4 * brightness;
                    break;
            }

            // A zero step keeps the source colour exactly as it is. Any other step keeps the hue
            // and saturation but replaces the lightness.
            if (brightness.Equals(0))
            {
                Brush = srgb.To<ColorSpaceBrush>().Value;
            }
            else
            {
                var h = srgb.To<Hsl>();
                // `Hsl` stores lightness as a percentage, which is why the fraction is multiplied
                // by 100.
                h.L = horL * 100;
                Brush = h.To<ColorSpaceBrush>().Value;
            }

            Brightness = brightness;
            // `TintAndShade` is always reset here, so only `Brightness` carries the step.
            TintAndShade = 0;
            // This is true only when the brightness index maps to 0.
            IsMainColor = brightness.Equals(0);
        }

        protected override void UpdateOfficeColor(dynamic colorFormat)
        {
            colorFormat.ObjectThemeColor = ObjectThemeColor;
            // The stored values are narrowed to float when they are written.
            colorFormat.Brightness = (float) Brightness;
            colorFormat.TintAndShade = (float) TintAndShade;
        }
    }
}
