/*
 * Converts colors between WPF's System.Windows.Media.Color and System.Drawing.Color by copying the
 * alpha, red, green and blue channels one to one.
 */
using System.Drawing;

namespace garriTra.Helpers.ColorHelper
{
    public static class WindowsColorHelper
    {
        public static Color ToDrawingColor(this System.Windows.Media.Color color)
        {
            return Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// The given alpha replaces the color's own; values outside 0 to 255 make FromArgb throw.
        /// </summary>
        public static Color ToDrawingColor(this System.Windows.Media.Color color, int alpha)
        {
            return Color.FromArgb(alpha, color.R, color.G, color.B);
        }

        public static System.Windows.Media.Color ToMediaColor(this Color color)
        {
            return System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }
}
