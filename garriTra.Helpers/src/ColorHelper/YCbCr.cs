/*
 * Holds a YCbCr color with Y on 0 to 1 and Cb and Cr centered on 0, and converts it back to Rgb
 * with the JPEG coefficients.
 */
using System;

namespace garriTra.Helpers.ColorHelper
{
    public struct YCbCr
    {
        public YCbCr(double y, double cb, double cr)
        {
            Y = y;
            Cb = cb;
            Cr = cr;
        }

        public double Y { get; set; }
        public double Cb { get; set; }
        public double Cr { get; set; }

        public bool Equals(YCbCr ycbcr)
        {
            return Equals(Y, ycbcr.Y) && Equals(Cb, ycbcr.Cb) && Equals(Cr, ycbcr.Cr);
        }

        public Rgb ToRgb()
        {
            // http://en.wikipedia.org/wiki/YCbCr
            //JPEG
            var r = (float) Math.Max(0, Math.Min(1, (Y + 0*(Cb) + 1.4022*(Cr))));
            var g = (float) Math.Max(0, Math.Min(1, (Y - 0.3456*(Cb) - 0.7145*(Cr))));
            var b = (float) Math.Max(0, Math.Min(1, (Y + 1.7710*(Cb) + 0*(Cr))));
            return new Rgb((byte) (r*255), (byte) (g*255), (byte) (b*255));
        }
    }
}
