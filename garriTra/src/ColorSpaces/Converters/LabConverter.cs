/*
 * RGB is taken to XYZ, each component is divided by the white point's, and PivotXyz bends the
 * ratios into L, a and b. ToRgb undoes these steps and hands the XYZ result to XyzConverter.
 */
using System;

namespace ColorSpaces.Converters
{
    /// <summary>
    /// CIE L*a*b* through XYZ, relative to <see cref="XyzConverter.WhiteReference"/>.
    /// </summary>
    public static class LabConverter
    {
        public static ILab ToLab(this IRgb rgb)
        {
            var xyz = XyzConverter.ToXyz(rgb);
            var white = XyzConverter.WhiteReference;

            var x = PivotXyz(xyz.X / white.X);
            var y = PivotXyz(xyz.Y / white.Y);
            var z = PivotXyz(xyz.Z / white.Z);

            return new Lab(Math.Max(0, 116 * y - 16), 500 * (x - y), 200 * (y - z));
        }

        public static IRgb ToRgb(this ILab lab)
        {
            // Inverts L = 116y - 16 and the a and b differences, giving back the pivoted ratios.
            var y = (lab.L + 16) / 116;
            var x = lab.A / 500 + y;
            var z = y - lab.B / 200;
            var white = XyzConverter.WhiteReference;

            var x3 = x * x * x;
            var z3 = z * z * z;

            // Each ratio uses the cube where it lies above ε and the linear piece below; Y is
            // tested on L against κε, which is exactly 8.
            var xyz = new Xyz(
                white.X * (x3 > XyzConverter.Epsilon ? x3 : (116 * x - 16) / XyzConverter.Kappa),
                white.Y * (lab.L > XyzConverter.Kappa * XyzConverter.Epsilon ? y * y * y : lab.L / XyzConverter.Kappa),
                white.Z * (z3 > XyzConverter.Epsilon ? z3 : (116 * z - 16) / XyzConverter.Kappa));

            return XyzConverter.ToRgb(xyz);
        }

        private static double PivotXyz(double n)
        {
            return n > XyzConverter.Epsilon ? Math.Pow(n, 1.0 / 3) : (XyzConverter.Kappa * n + 16) / 116;
        }
    }
}
