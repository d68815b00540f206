/*
 * Converts a WPF color to a System.Drawing color, keeping alpha as well as red, green and blue.
 */
using System.Windows.Media;

namespace garriTra.Plugins.JoinImages.Helpers;

public static class WindowsColorHelper
{
    public static System.Drawing.Color ToDrawingColor(this Color color)
    {
        return System.Drawing.Color.FromArgb(color.A,
            color.R, color.G, color.B
        );
    }
}
