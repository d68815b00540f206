/*
 * Converts RGB to LCh via Lab, with chroma as the length of (A, B) and hue as its angle in
 * degrees. The reverse path turns the polar values back into Lab.
 */
using System;

namespace garriTra.Models.ColorSpaces.Conversions
{
    internal static class LchConverter
    {
        internal static void ToColorSpace(IRgb color, ILch item)
        {
            Lab lab = color.To<Lab>();
            double angle = Math.Atan2(lab.B, lab.A);
            // Positive angles become degrees directly, and non-positive ones become 360 minus
            // their size. For example, A 0, B −1 gives 270. A zero angle becomes 360, which the
            // next step wraps to 0.
            if (angle > 0.0d)
                angle = (angle / Math.PI) * 180.0d;
            else
                angle = 360 - (Math.Abs(angle) / Math.PI) * 180.0d;

            if (angle < 0)
                angle += 360;
            else if (angle >= 360)
                angle -= 360;

            item.L = lab.L;
            item.C = Math.Sqrt(lab.A * lab.A + lab.B * lab.B);
            item.H = angle;
        }
        //算法参考 -> http://www.easyrgb.com/index.php?X=MATH&H=02#text2
        internal static IRgb ToColor(ILch item)
        {
            var angle = item.H * Math.PI / 180.0d;

            var lab = new Lab
            {
                L = item.L,
                A = Math.Cos(angle) * item.C,
                B = Math.Sin(angle) * item.C
            };
            
            return lab.To<Rgb>();
        }
    }
}
