/*
 * Holds a shape's geometry as its center point plus height, width and rotation, read from a
 * PowerPoint shape.
 */
namespace garriTra.Plugins.Animations.Models
{
    using Microsoft.Office.Interop.PowerPoint;
    public struct Rect
    {
        public double X;//中心点
        public double Y;
        public double Height;
        public double Width;
        public double Rotation;

        public Rect(double left, double top, double height, double width, double rotation)
        {
            // Converts the top-left corner to the center: left 10 and width 40 give X = 30.
            X = left + width / 2;
            Y = top + height / 2;
            Height = height;
            Width = width;
            Rotation = rotation;
        }

        public static Rect FromShape(Shape shape)
        {
            return new Rect(shape.Left, shape.Top, shape.Height, shape.Width, shape.Rotation);
        }
    }
}
