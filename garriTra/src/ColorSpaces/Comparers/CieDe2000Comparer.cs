/*
 * Measures the CIE ΔE 2000 distance between two colours. Both are taken as L*a*b*, a* is stretched
 * for low chroma, and the primed chroma and hue are compared. The lightness, chroma and hue
 * differences are weighted and then joined with a rotation term for blues.
 */
using System;
using ColorSpaces.Converters;

namespace ColorSpaces.Comparers
{
    /// <summary>
    /// CIE ΔE 2000 distance between two colours, worked out on L*a*b* with kL = kC = kH = 1.
    /// 0 means the same colour; about 2.3 is the smallest difference most eyes notice.
    /// </summary>
    public class CieDe2000Comparer : IColorSpaceComparer
    {
        public double Compare(IColorSpace a, IColorSpace b)
        {
            var lab1 = a as ILab ?? a.ToRgb().ToLab();
            var lab2 = b as ILab ?? b.ToRgb().ToLab();

            var c1 = Math.Sqrt(lab1.A * lab1.A + lab1.B * lab1.B);
            var c2 = Math.Sqrt(lab2.A * lab2.A + lab2.B * lab2.B);
            var cMean = (c1 + c2) / 2;
            var cMean7 = Math.Pow(cMean, 7);
            // G is 0.5 when the mean chroma is 0 and falls toward 0 once it passes 25, so
            // near-greys have a* scaled by up to 1.5.
            var g = 0.5 * (1 - Math.Sqrt(cMean7 / (cMean7 + Math.Pow(25, 7))));

            var a1 = (1 + g) * lab1.A;
            var a2 = (1 + g) * lab2.A;
            var c1p = Math.Sqrt(a1 * a1 + lab1.B * lab1.B);
            var c2p = Math.Sqrt(a2 * a2 + lab2.B * lab2.B);
            var h1p = HueAngle(lab1.B, a1);
            var h2p = HueAngle(lab2.B, a2);

            var deltaLp = lab2.L - lab1.L;
            var deltaCp = c2p - c1p;

            // The hue difference is brought into -180 to 180: h1' 350 and h2' 10 give -340, which
            // the last branch turns into 20.
            double deltahp;
            // If either primed chroma is 0, its hue has no meaning, so the hue difference counts
            // as 0.
            if (c1p * c2p == 0)
            {
                deltahp = 0;
            }
            else if (Math.Abs(h2p - h1p) <= 180)
            {
                deltahp = h2p - h1p;
            }
            else if (h2p - h1p > 180)
            {
                deltahp = h2p - h1p - 360;
            }
            else
            {
                deltahp = h2p - h1p + 360;
            }

            var deltaHp = 2 * Math.Sqrt(c1p * c2p) * Math.Sin(ToRadians(deltahp / 2));

            var lMeanP = (lab1.L + lab2.L) / 2;
            var cMeanP = (c1p + c2p) / 2;

            double hMeanP;
            // A zero chroma means a* and b* are both 0, so HueAngle gave that hue 0 and the sum is
            // simply the other colour's hue.
            if (c1p * c2p == 0)
            {
                hMeanP = h1p + h2p;
            }
            else if (Math.Abs(h1p - h2p) <= 180)
            {
                hMeanP = (h1p + h2p) / 2;
            }
            else if (h1p + h2p < 360)
            {
                // Hues on opposite sides of 0 are averaged across it: 300 and 20 give (320 + 360)
                // / 2 = 340.
                hMeanP = (h1p + h2p + 360) / 2;
            }
            else
            {
                hMeanP = (h1p + h2p - 360) / 2;
            }

            var t = 1
                    - 0.17 * Math.Cos(ToRadians(hMeanP - 30))
                    + 0.24 * Math.Cos(ToRadians(2 * hMeanP))
                    + 0.32 * Math.Cos(ToRadians(3 * hMeanP + 6))
                    - 0.20 * Math.Cos(ToRadians(4 * hMeanP - 63));

            // Δθ is 30 degrees at a mean hue of 275 and falls off quickly on either side.
            var deltaTheta = 30 * Math.Exp(-Math.Pow((hMeanP - 275) / 25, 2));
            var cMeanP7 = Math.Pow(cMeanP, 7);
            var rc = 2 * Math.Sqrt(cMeanP7 / (cMeanP7 + Math.Pow(25, 7)));
            var lMeanP50 = (lMeanP - 50) * (lMeanP - 50);
            // SL is 1 at a mean lightness of 50 and grows toward black and white.
            var sl = 1 + 0.015 * lMeanP50 / Math.Sqrt(20 + lMeanP50);
            var sc = 1 + 0.045 * cMeanP;
            var sh = 1 + 0.015 * cMeanP * t;
            var rt = -Math.Sin(ToRadians(2 * deltaTheta)) * rc;

            var l = deltaLp / sl;
            var c = deltaCp / sc;
            var h = deltaHp / sh;

            return Math.Sqrt(l * l + c * c + h * h + rt * c * h);
        }

        /// <summary>
        /// Hue angle in degrees from 0 up to 360; 0 for a neutral grey.
        /// </summary>
        private static double HueAngle(double b, double a)
        {
            if (a == 0 && b == 0)
            {
                return 0;
            }

            var angle = Math.Atan2(b, a) * 180 / Math.PI;
            return angle < 0 ? angle + 360 : angle;
        }

        private static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180;
        }
    }
}
