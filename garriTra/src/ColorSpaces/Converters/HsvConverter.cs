/*
 * Converts RGB on the 0 to 255 scale to HSV and back. ToHsv works from the largest and smallest
 * channel, and ToRgb rebuilds the channels from the hue's sector and three derived levels.
 */
using System;

namespace ColorSpaces.Converters
{
    public static class HsvConverter
    {
        /// <summary>
        /// Hue comes out in degrees from 0 up to 360; saturation and value fall between 0 and 1.
        /// A grey has hue and saturation 0.
        /// </summary>
        public static IHsv ToHsv(this IRgb rgb)
        {
            var dR = rgb.R / 255;
            var dG = rgb.G / 255;
            var dB = rgb.B / 255;
            var dMin = Math.Min(dR, Math.Min(dG, dB));
            var dMax = Math.Max(dR, Math.Max(dG, dB));
            var dDelta = dMax - dMin;

            double dH = 0;
            // Black has dMax 0, so saturation is set to 0 instead of dividing by zero.
            double dS = dMax > 0 ? dDelta / dMax : 0;

            if (dDelta > 0)
            {
                if (dR.Equals(dMax))
                {
                    // Red is largest here: (255, 0, 128) gives (0 - 0.502) / 1 = -0.502, times 60
                    // is -30.1, which the wrap below turns into 329.9.
                    dH = (dG - dB) / dDelta;
                }
                else if (dG.Equals(dMax))
                {
                    dH = 2 + (dB - dR) / dDelta;
                }
                else
                {
                    dH = 4 + (dR - dG) / dDelta;
                }

                dH *= 60;
                if (dH < 0)
                {
                    dH += 360;
                }
            }

            return new Hsv(dH, dS, dMax);
        }

        /// <summary>
        /// The hue picks one of six 60-degree sectors; 360 folds back to 0. Channels come out from
        /// 0 to 255.
        /// </summary>
        public static IRgb ToRgb(this IHsv hsv)
        {
            var value = hsv.V * 255;

            // Written as !(S > 0) so that a zero, negative or NaN saturation all give a grey of
            // the value.
            if (!(hsv.S > 0))
            {
                return new Rgb(value, value, value);
            }

            var h = hsv.H / 60;
            var sector = (int)Math.Floor(h);
            var f = h - sector;
            // Folds any hue into sectors 0 to 5: 360 gives h 6 and sector 0 with f 0, the same red
            // as hue 0; -30 gives sector 5 with f 0.5.
            sector = ((sector % 6) + 6) % 6;

            var p = value * (1 - hsv.S);
            var q = value * (1 - f * hsv.S);
            var t = value * (1 - (1 - f) * hsv.S);

            switch (sector)
            {
                case 0:
                    return new Rgb(value, t, p);
                case 1:
                    return new Rgb(q, value, p);
                case 2:
                    return new Rgb(p, value, t);
                case 3:
                    return new Rgb(p, q, value);
                case 4:
                    return new Rgb(t, p, value);
                default:
                    return new Rgb(value, p, q);
            }
        }
    }
}
