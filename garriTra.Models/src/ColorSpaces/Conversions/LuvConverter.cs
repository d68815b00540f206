/*
 * Converts RGB to CIE Luv through Xyz and back. U and V measure how far the colour's chromaticity
 * lies from XyzConverter.WhiteReference, scaled by 13 × L.
 */
namespace garriTra.Models.ColorSpaces.Conversions
{
    internal static class LuvConverter
    {
        internal static void ToColorSpace(IRgb color, ILuv item)
        {
            var xyz = new Xyz();
            var refWhite = XyzConverter.WhiteReference;
            xyz.Initialize(color);
            var yr = xyz.Y / XyzConverter.WhiteReference.Y;
            // As in Lab, relative luminance above Epsilon follows the cube-root curve and smaller
            // values the linear Kappa slope.
            item.L = yr > XyzConverter.Epsilon ? 116 * XyzConverter.CubicRoot(yr) - 16 : XyzConverter.Kappa * yr;
            var den = GetDenominator(xyz);
            var denRef = GetDenominator(refWhite);
            // A zero denominator, as for black, sets both chromaticity offsets to 0 instead of
            // dividing.
            var uStar = (den == 0) ? 0 : (4.0 * xyz.X) / den - (4.0 * refWhite.X) / denRef;
            var vStar = (den == 0) ? 0 : (9.0 * xyz.Y) / den - (9.0 * refWhite.Y) / denRef;
            item.U = 13 * item.L * uStar;
            item.V = 13 * item.L * vStar;
        }
        //算法参考-> http://www.easyrgb.com/index.php?X=MATH&H=16
        internal static IRgb ToColor(ILuv item)
        {
            var refWhite = XyzConverter.WhiteReference;
            var refU = (4.0 * refWhite.X) / GetDenominator(refWhite);
            var refV = (9.0 * refWhite.Y) / GetDenominator(refWhite);
            // a, b, c and dd solve the inverse Luv equations from Y and the reference
            // chromaticities, with c as X and dd as Z. All three are multiplied by 100 before
            // ToRgb.
            var a = (1d / 3) * ((52 * item.L) / (item.U + 13 * item.L * refU) - 1);
            var L = (item.L + 16) / 116d;
            var Y = item.L > (XyzConverter.Epsilon * XyzConverter.Kappa) ?
                L * L * L : item.L / XyzConverter.Kappa;
            double b = -5 * Y;
            double c = (Y * (39 * item.L / (item.V + 13 * item.L * refV) - 5) - b)
                / (a - (-1d / 3));
            double dd = c * a + b;
            var xyz = new Xyz
            {
                X = 100 * c,
                Y = 100 * Y,
                Z = 100 * dd
            };
            return xyz.ToRgb();
        }

        private static double GetDenominator(IXyz xyz) => xyz.X + 15.0 * xyz.Y + 3.0 * xyz.Z;
    }
}
