/*
 * Holds a YUV color on the 0 to 255 scale with U and V offset by 128, as Rgb.ToYuv produces, and
 * converts it back to Rgb.
 */
namespace garriTra.Helpers.ColorHelper
{
    public struct Yuv
    {
        public Yuv(double y, double u, double v)
        {
            Y = y;
            U = u;
            V = v;
        }

        public double Y { get; set; }

        public double U { get; set; }

        public double V { get; set; }

        public bool Equals(Yuv yuv)
        {
            return Equals(Y, yuv.Y) && Equals(U, yuv.U) && Equals(V, yuv.V);
        }

        public Rgb ToRgb()
        {
            // Subtracting 128 recenters U and V, so Y 255 with U and V at 128 gives (255, 255,
            // 255).
            byte r = (byte) (Y + 1.4075*(V - 128));
            byte g = (byte) (Y - 0.3455*(U - 128) - 0.7169*(V - 128));
            byte b = (byte) (Y + 1.779*(U - 128));
            return new Rgb(r, g, b);
        }
    }
}
