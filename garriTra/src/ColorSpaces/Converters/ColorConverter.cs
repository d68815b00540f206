/*
 * Converts between IRgb and the WPF Color; ToColor always sets alpha 255 and truncates channels to
 * bytes, and ToRgb drops alpha.
 */
using System.Windows.Media;

namespace ColorSpaces.Converters
{
    public static class ColorConverter
    {
        public static Color ToColor(this IRgb rgb)
        {
            return Color.FromArgb(255, (byte)rgb.R, (byte)rgb.G, (byte)rgb.B);
        }

        public static IRgb ToRgb(this Color rgb)
        {
            byte R = rgb.R;
            byte G = rgb.G;
            byte B = rgb.B;

            return new Rgb(R, G, B);
        }
    }
}
