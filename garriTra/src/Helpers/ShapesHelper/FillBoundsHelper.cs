using System.Windows;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.ShapesHelper
{
    /// <summary>
    /// Where a shape's picture (or pattern) fill lies: the offset of the picture's centre from the
    /// shape's centre, and the picture's size, in points.
    /// </summary>
    public static class FillBoundsHelper
    {
        public static Rect FillBounds(this Shape shape)
        {
            var crop = shape.PictureFormat.Crop;
            return new Rect(crop.PictureOffsetX, crop.PictureOffsetY, crop.PictureWidth, crop.PictureHeight);
        }

        public static void FillBounds(this Shape shape, Rect rect)
        {
            var crop = shape.PictureFormat.Crop;
            crop.PictureWidth = (float)rect.Width;
            crop.PictureHeight = (float)rect.Height;
            crop.PictureOffsetX = (float)rect.X;
            crop.PictureOffsetY = (float)rect.Y;
        }
    }
}
