using System.Windows.Media;

namespace ColorSpaces.Converters
{
    public static class BrushConverter
    {
        /// <summary>
        /// The alpha is fixed at 255 (opaque). Each component is cast to byte, so R, G and B should
        /// already be within 0 to 255.
        /// </summary>
        public static SolidColorBrush ToBrush(this IRgb rgb)
        {
            return new SolidColorBrush(Color.FromArgb(255, (byte)rgb.R, (byte)rgb.G, (byte)rgb.B));
        }

        /// <summary>
        /// Like <see cref="ToBrush"/>, but frozen, so the brush can be shared across threads and
        /// costs no change tracking.
        /// </summary>
        public static SolidColorBrush CreateFrozenBrush(this IRgb rgb)
        {
            var brush = rgb.ToBrush();
            brush.Freeze();
            return brush;
        }

        /// <summary>
        /// Reads only R, G and B, so any transparency on the brush is dropped.
        /// </summary>
        public static IRgb ToRgb(this SolidColorBrush brush)
        {
            byte R = brush.Color.R;
            byte G = brush.Color.G;
            byte B = brush.Color.B;

            return new Rgb(R, G, B);
        }
    }
}
