/*
 * Converts between RGB and CMY, each CMY channel being one minus its RGB channel's share of 255.
 */
namespace ColorSpaces.Converters
{
    public static class CmyConverter
    {
        public static ICmy ToCmy(this IRgb color)
        {
            // For example R 255 gives C 0 and R 0 gives C 1.
            double C = 1 - color.R / 255;
            double M = 1 - color.G / 255;
            double Y = 1 - color.B / 255;

            return new Cmy(C, M, Y);
        }

        public static IRgb ToRgb(this ICmy item)
        {
            return new Rgb(
                (1 - item.C) * 255,
                (1 - item.M) * 255,
                (1 - item.Y) * 255);
        }
    }
}
