/*
 * Converts between RGB on a 0–255 scale and HSV with hue in degrees and saturation and value as
 * 0–1 fractions, unlike HSL's percentages. The forward path divides RGB by 255 and uses the double
 * overload. The reverse path picks a sixty-degree sector and assembles the channels from v, p, q
 * and t, which are already scaled to 255.
 */
using System;
using System.Linq;

namespace garriTra.Models.ColorSpaces.Conversions
{
    internal static class HsvConverter
    {
        //算法 -> http://zh.wikipedia.org/wiki/HSV%E8%89%B2%E5%BD%A9%E7%A9%BA%E9%97%B4
        public static IHsv ToColorSpace(double R, double G, double B)
        {
            var min = Math.Min(R, Math.Min(G, B));
            var max = Math.Max(R, Math.Max(G, B));
            var delta = max - min;
            var h = 0.0;
            var s = 0.0;
            var v = 0.0;

            v = max;

            if (delta == 0)
            {
                h = 0.0;
                s = 0.0;
            }
            else
            {
                s = delta / max;

                if (R == max)
                {
                    h = (G - B) / delta;
                    if (G < B)
                    {
                        h += 6.0;
                    }
                }
                else if (G == max)
                {
                    h = 2.0 + (B - R) / delta;
                }
                else if (B == max)
                {
                    h = 4.0 + (R - G) / delta;
                }
                h *= 60.0;
            }
            return new Hsv(h, s, v);
        }
        /// <summary>
        /// 转换为HSV色彩空间
        /// </summary>
        /// <param name="color">当前的色彩模式</param>
        /// <param name="item">转换的结果</param>
        internal static void ToColorSpace(IRgb color, IHsv item)
        {
            var hsv = ToColorSpace(color.R / 255, color.G / 255, color.B / 255);
            item.H = hsv.H;
            item.S = hsv.S;
            item.V = hsv.V;
        }

        /// <summary>
        /// 转换为RGB色彩空间
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        internal static IRgb ToColor(IHsv item)
        {
            // The floor of hue over 60 picks the sector, and modulo 6 folds 360 back to sector 0;
            // f is the position within the sector. Example: H 30, S 1, V 1 gives sector 0, f 0.5,
            // p 0 and t 127.5, so RGB (255, 127.5, 0).
            var hi = Convert.ToInt32(Math.Floor(item.H / 60)) % 6;
            var f = item.H / 60 - Math.Floor(item.H / 60);

            var value = item.V * 255;
            var v = value;
            var p = value * (1 - item.S);
            var q = value * (1 - f * item.S);
            var t = value * (1 - (1 - f) * item.S);

            switch (hi)
            {
                case 0:
                    return NewRgb(v, t, p);
                case 1:
                    return NewRgb(q, v, p);
                case 2:
                    return NewRgb(p, v, t);
                case 3:
                    return NewRgb(p, q, v);
                case 4:
                    return NewRgb(t, p, v);
                default:
                    return NewRgb(v, p, q);
            }
        }

        private static IRgb NewRgb(double r, double g, double b)
        {
            return new Rgb
            {
                R = r,
                G = g,
                B = b
            };
        }
    }
}
