/*
 * Rect helpers for shape geometry: the centre point, and the axis-aligned bounds of a rect rotated
 * about its centre.
 */
using System;
using System.Windows;

namespace garriTra.Helpers.ShapesHelper
{
    public static class RectHelper
    {
        public static Point GetCenter(this Rect rect)
        {
            return new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
        }

        public static Rect GetRectWithRotation(this Rect rect, double rotation)
        {
            // Taking absolute values makes any angle work. At 90° a 100×50 rect at (0,0) becomes
            // 50×100 at (25,-25), which keeps the same centre.
            var sin = Math.Sin(rotation / 180 * Math.PI);
            var cos = Math.Cos(rotation / 180 * Math.PI);
            sin = sin < 0 ? -sin : sin;
            cos = cos < 0 ? -cos : cos;
            var oHeight = rect.Height;
            var oWidth = rect.Width;
            var newWidth = oHeight * sin + oWidth * cos;
            var newHeight = oHeight * cos + oWidth * sin;
            var newLeft = rect.Left - (newWidth - oWidth) / 2;
            var newTop = rect.Top - (newHeight - oHeight) / 2;
            return new Rect(newLeft, newTop, newWidth, newHeight);
        }
    }
}
