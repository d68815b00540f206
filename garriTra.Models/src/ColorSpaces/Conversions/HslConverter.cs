/*
 * Converts between RGB on a 0–255 scale and HSL with hue in degrees and saturation and lightness
 * as percentages. The forward path divides RGB by 255 and gets HSL on 0–1 from the double
 * overload. It then multiplies S and L by 100 and rounds them to three decimals. The reverse path
 * divides back to fractions, and Rotate builds the chroma triple for the hue's sixty-degree
 * sector. After that, the lightness offset is added and each channel is scaled by 255.
 */
using System;
using System.Linq;

namespace garriTra.Models.ColorSpaces.Conversions
{
    internal static class HslConverter
    {
        //算法 -> http://zh.wikipedia.org/wiki/HSV%E8%89%B2%E5%BD%A9%E7%A9%BA%E9%97%B4
        public static IHsl ToColorSpace(double R, double G, double B)
        {
            var min = Math.Min(R, Math.Min(G, B));
            var max = Math.Max(R, Math.Max(G, B));
            var delta = max - min;
            var h = 0.0;
            var s = 0.0;
            var l = 0.0;

            l = (max + min) / 2;

            if (delta == 0)
            {
                h = 0.0;
                s = 0.0;
            }
            else
            {
                // Saturation divides delta by 2l at or below mid lightness and by 2 − 2l above it.
                if (l <= 0.5)
                {
                    s = delta / (2.0 * l);
                }
                else
                {
                    s = delta / (2.0 - 2.0 * l);
                }

                if (R == max)
                {
                    h = (G - B) / delta;
                    // With red largest and blue above green the raw hue is negative, so adding 6
                    // keeps it within 0–6 before scaling to degrees.
                    if (G < B)
                    {
                        h += 6.0;
                    }
                }
                else if (B == max)
                {
                    h = 4.0 + (R - G) / delta;
                }
                else if (G == max)
                {
                    h = 2.0 + (B - R) / delta;
                }
                h *= 60.0;
            }
            return new Hsl(h, s, l);
        }
        /// <summary>
        /// 转换为HSL色彩空间
        /// </summary>
        /// <param name="color">当前的色彩模式</param>
        /// <param name="item">转换的结果</param>
        internal static void ToColorSpace(IRgb color, IHsl item)
        {
            var hsl = ToColorSpace(color.R / 255, color.G / 255, color.B / 255);
            item.H = hsl.H;
            item.S = hsl.S;
            item.L = hsl.L;

            item.S = Math.Round(item.S * 100.0, 3);
            item.L = Math.Round(item.L * 100.0, 3);
        }

        /// <summary>
        /// Takes h as hue over 60 and returns the chroma triple for its sector. Through the ref, it
        /// turns l into the offset l − c/2 that ToColor adds to every channel.
        /// </summary>
        private static IRgb Rotate(double h, double s, ref double l)
        {
            // A hue of exactly zero would make Math.Ceiling return 0 and fall to default. Nudging
            // it to 0.00001 selects sector 1, where x comes out near zero.
            if (h == 0)
            {
                h = 0.00001;
            }
            var c = (1.0 - Math.Abs(2.0 * l - 1.0)) * s;
            var x = c * (1.0 - Math.Abs(h % 2.0 - 1.0));

            l -= 0.5 * c;

            switch (Math.Ceiling(h))
            {
                case 1:
                    return new Rgb(c, x, 0);
                case 2:
                    return new Rgb(x, c, 0);
                case 3:
                    return new Rgb(0, c, x);
                case 4:
                    return new Rgb(0, x, c);
                case 5:
                    return new Rgb(x, 0, c);
                case 6:
                    return new Rgb(c, 0, x);
                // Hues above 360 degrees or below zero end up here, giving a gray at the offset
                // lightness.
                default:
                    return new Rgb(0, 0, 0);
            }
        }

        /// <summary>
        /// 转换为RGB色彩空间
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        internal static IRgb ToColor(IHsl item)
        {
            var h = item.H / 60;
            var s = item.S / 100;
            var l = item.L / 100;

            // Zero saturation skips Rotate and returns gray l × 255. Example: H 30, S 100, L 50
            // gives c 1, x 0.5, offset 0 and sector 1, so RGB (255, 127.5, 0).
            if (s > 0)
            {
                var rgb = Rotate(h, s, ref l);
                return new Rgb
                {
                    R = (rgb.R + l) * 255,
                    G = (rgb.G + l) * 255,
                    B = (rgb.B + l) * 255
                };
            }
            return new Rgb
            {
                R = l * 255,
                G = l * 255,
                B = l * 255
            };
        }

        private static double GetColorComponent(double temp1, double temp2, double temp3)
        {
            temp3 = MoveIntoRange(temp3);
            if (temp3 < (1d / 6d))
                return temp1 + ((temp2 - temp1) * 6d * temp3);
            else if (temp3 < 0.5d)
                return temp2;
            else if (temp3 < (2d / 3d))
                return temp1 + ((temp2 - temp1) * ((2d / 3d) - temp3) * 6d);
            else
                return temp1;
        }

        private static double MoveIntoRange(double temp3)
        {
            if (temp3 < 0)
                return temp3 + 1.0;
            else if (temp3 > 1)
                return temp3 - 1.0;
            else
                return temp3;
        }
    }
}
