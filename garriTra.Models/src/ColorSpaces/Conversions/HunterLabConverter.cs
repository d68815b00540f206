/*
 * Converts RGB to Hunter Lab through Xyz and back. L is ten times the square root of Y, and A and
 * B scale differences of X and Z against Y by that root.
 */
using System;

namespace garriTra.Models.ColorSpaces.Conversions
{
    internal static class HunterLabConverter
    {
        internal static void ToColorSpace(IRgb color, IHunterLab item)
        {
            var xyz = color.To<Xyz>();
            item.L = 10 * Math.Sqrt(xyz.Y);
            // A zero Y would divide by zero, so A and B are set to 0 in that case.
            item.A = xyz.Y != 0 ? 17.5 * ((1.020 * xyz.X - xyz.Y) / (Math.Sqrt(xyz.Y))) : 0;
            item.B = xyz.Y != 0 ? 7.0 * ((xyz.Y - 0.847 * xyz.Z) / (Math.Sqrt(xyz.Y))) : 0;
        }
        //算法参考 -> http://www.easyrgb.com/index.php?X=MATH&H=77
        internal static IRgb ToColor(IHunterLab item)
        {
            var lab17 = (item.A / 17.5) * (item.L / 10);
            var l = item.L / 10;
            var ll = l * l;
            var lab7 = (item.B / 7d) * item.L / 10;

            var x = (lab17 + ll) / 1.020;
            var y = ll;
            var z = (-(lab7 - ll)) / 0.847;

            return new Xyz { X = x, Y = y, Z = z }.To<Rgb>();
        }
    }
}
