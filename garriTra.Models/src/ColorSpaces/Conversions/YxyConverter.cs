/*
 * Converts RGB to Yxy via Xyz, with Y1 as the Y value and X and Y2 as the chromaticities x and y.
 * The reverse path rebuilds X and Z from them.
 */
using garriTra.Models.ColorSpaces.Conversions.Utility;

namespace garriTra.Models.ColorSpaces.Conversions
{
    internal static class YxyConverter
    {
        internal static void ToColorSpace(IRgb color, IYxy item)
        {
            var xyz = new Xyz();
            xyz.Initialize(color);
            item.Y1 = xyz.Y;
            // A near-zero XYZ sum, as for black, gives zero chromaticity instead of dividing.
            item.X = (xyz.X + xyz.Y + xyz.Z).BasicallyEqualTo(0) ? 0 : xyz.X / (xyz.X + xyz.Y + xyz.Z);
            item.Y2 = (xyz.X + xyz.Y + xyz.Z).BasicallyEqualTo(0) ? 0 : xyz.Y / (xyz.X + xyz.Y + xyz.Z);
        }
        //算法参考 -> http://www.easyrgb.com/index.php?X=MATH&H=13
        internal static IRgb ToColor(IYxy item)
        {
            // Example: x and y of 1/3 with Y1 of 1 rebuild X and Z as 1.
            var xyz = new Xyz
            {
                X = item.X * (item.Y1 / item.Y2),
                Y = item.Y1,
                Z = (1 - item.X - item.Y2) * (item.Y1 / item.Y2)
            };
            return xyz.ToRgb();
        }
    }
}
