/*
 * Holds a shape's centre, size and rotation. The constructor turns the top-left corner into a
 * centre by adding half the width and half the height; for example, left 100 and width 50 give X
 * 125.
 */
namespace garriTra.Plugins.SmoothTransition.Models
{
    public struct RectWithRotation
    {
        public double Height;
        public double Rotation;
        public double Width;
        public double X;
        public double Y;

        public RectWithRotation(
          double left,
          double top,
          double height,
          double width,
          double rotation)
        {
            X = left + width / 2.0;
            Y = top + height / 2.0;
            Height = height;
            Width = width;
            Rotation = rotation;
        }

        public static RectWithRotation FromShape(
          Microsoft.Office.Interop.PowerPoint.Shape shape)
        {
            // The constructor takes height before width.
            return new RectWithRotation((double)shape.Left, (double)shape.Top, (double)shape.Height,
                (double)shape.Width, (double)shape.Rotation);
        }
    }
}
