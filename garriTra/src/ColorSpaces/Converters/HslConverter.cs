/*
 * Converts between RGB with 0 to 255 channels and HSL with hue in degrees and saturation and
 * lightness from 0 to 1. Hue comes from the largest channel one way; the other way splits hue into
 * 60-degree sectors, and the helper builds chroma components that the caller lifts by an offset.
 */
using System;

namespace ColorSpaces.Converters
{
    public static class HslConverter
    {
        public static IHsl ToHsl(this IRgb rgb)
        {
            var dR = rgb.R / 255;
            var dG = rgb.G / 255;
            var dB = rgb.B / 255;
            var dMin = Math.Min(dR, Math.Min(dG, dB));
            var dMax = Math.Max(dR, Math.Max(dG, dB));
            var dDelta = dMax - dMin;

            double dH = 0;
            double dL = (dMax + dMin) / 2;
            double dS;

            if ((dDelta).Equals(0))
            {
                dH = 0;
                dS = 0;
            }
            else
            {
                if (dL <= 0.5)
                {
                    dS = dDelta / (2 * dL);
                }
                else
                {
                    dS = dDelta / (2 - 2 * dL);
                }

                // Ties go to red, then blue, then green; the + 6 turns 1, 0, 0.5 from -0.5 into
                // 5.5, or 330 degrees.
                if (dR.Equals(dMax))
                {
                    dH = (dG - dB) / dDelta;
                    if (dG < dB)
                    {
                        dH += 6;
                    }
                }
                else if (dB.Equals(dMax))
                {
                    dH = 4 + (dR - dG) / dDelta;
                }
                else if (dG.Equals(dMax))
                {
                    dH = 2 + (dB - dR) / dDelta;
                }

                dH *= 60;
                if (dH < 0)
                {
                    dH += 360;
                }
            }

            return new Hsl(dH, dS, dL);
        }

        public static IRgb ToRgb(this IHsl hsl)
        {
            var dH = hsl.H / 60;
            var dS = hsl.S;
            var dL = hsl.L;

            // NaN saturation also lands here; the grey's channels are L * 255 cut to a byte.
            if (!(dS > 0))
            {
                return new Rgb((byte)(dL * 255), (byte)(dL * 255), (byte)(dL * 255));
            }

            // The helper rewrites dL to the offset added to each component, so dL must be read
            // after the call.
            var rgb = ToRgb(dH, dS, ref dL);

            var dR = (rgb.R + dL) * 255;
            var dG = (rgb.G + dL) * 255;
            var dB = (rgb.B + dL) * 255;

            return new Rgb(dR, dG, dB);
        }

        internal static IRgb ToRgb(double iH, double iS, ref double l)
        {
            // Hue 0 is nudged up so Math.Ceiling lands in sector 1 instead of 0, which no case
            // handles.
            if (iH == 0)
            {
                iH = 1e-5;
            }

            var C = (1 - Math.Abs(2 * l - 1)) * iS;
            var x = C * (1 - Math.Abs(iH % 2 - 1));
            l = l - 0.5 * C;

            // Example: H 120, S 1, L 0.5 gives sector 2, C 1, x 0 and offset 0, so the caller
            // returns 0, 255, 0.
            switch ((int)Math.Ceiling(iH))
            {
                case 1:
                    return new Rgb(C, x, 0);
                case 2:
                    return new Rgb(x, C, 0);
                case 3:
                    return new Rgb(0, C, (x));
                case 4:
                    return new Rgb(0, x, (C));
                case 5:
                    return new Rgb(x, 0, (C));
                case 6:
                    return new Rgb(C, 0, (x));
            }

            return new Rgb(0, 0, 0);
        }
    }
}
