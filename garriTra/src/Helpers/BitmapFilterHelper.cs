/*
 * Extension method AddFilter hands back the very bitmap it receives, applying no change to its
 * pixels.
 */
using System.Drawing;

namespace garriTra.Helpers
{
    /// <summary>
    /// garriTra.Helpers.BitmapFilterHelper
    /// </summary>
    public static class BitmapFilterHelper
    {
        public static Bitmap AddFilter(this Bitmap bitmap)
        {
            return bitmap;
        }
    }
}
