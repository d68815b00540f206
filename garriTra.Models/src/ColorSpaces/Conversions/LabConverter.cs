/*
 * Converts RGB to CIE Lab via Xyz normalised against XyzConverter.WhiteReference. The reverse path
 * inverts the same formulas and hands the resulting Xyz to ToRgb.
 */
using System;
using System.Linq;

namespace garriTra.Models.ColorSpaces.Conversions
{
    internal static class LabConverter
    {
        internal static void ToColorSpace(IRgb color, ILab item)
        {
            var lab = new Xyz();
            lab.Initialize(color);
            var n = XyzConverter.WhiteReference;
            var x = PivotXyz(lab.X / n.X);
            var y = PivotXyz(lab.Y / n.Y);
            var z = PivotXyz(lab.Z / n.Z);
            item.L = Math.Max(0, 116 * y - 16);
            item.A = 500 * (x - y);
            item.B = 200 * (y - z);
        }
        //算法参考 -> http://www.easyrgb.com/index.php?X=MATH&H=08
        internal static IRgb ToColor(ILab item)
        {
            var y = (item.L + 16) / 116;
            var x = item.A / 500 + y;
            var z = y - item.B / 200;
            var n = XyzConverter.WhiteReference;
            var x3 = x * x * x;
            var z3 = z * z * z;

            // Each axis inverts PivotXyz: values above Epsilon are used as cubes, and smaller ones
            // undo the linear segment. Y instead tests L against Kappa × Epsilon.
            var lab = new Xyz
            {
                X = n.X * (x3 > XyzConverter.Epsilon ? x3 : (x - 16 / 116d) / 7.787),
                Y = n.Y * (item.L > (XyzConverter.Kappa * XyzConverter.Epsilon) ? Math.Pow((item.L + 16) / 116, 3) : item.L / XyzConverter.Kappa),
                Z = n.Z * (z3 > XyzConverter.Epsilon ? z3 : (z - 16 / 116d) / 7.787)
            };

            return lab.ToRgb();
        }
        //CIE
        private static double PivotXyz(double n) => (n > XyzConverter.Epsilon) ? CubicRoot(n) : (XyzConverter.Kappa * n + 16) / 116;

        private static double CubicRoot(double n) => Math.Pow(n, 1d / 3);
    }
}
