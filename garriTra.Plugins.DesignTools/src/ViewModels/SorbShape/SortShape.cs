/*
 * Wraps a shape with its own size and the size of its axis-aligned bounding box after rotation.
 * The layout strategies combine both to place rotated shapes edge to edge. Width, Height and
 * Rotation are fixed at construction. Left and Top are read from the live shape on every access.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;

namespace garriTra.Plugins.DesignTools.ViewModels.SorbShape
{
    public class SortShape
    {
        public SortShape(Shape shape)
            : this(shape.Width, shape.Height, shape.Rotation)
        {
            Shape = shape;
        }

        internal SortShape(float width, float height, float rotation)
        {
            Width = width;
            Height = height;
            Rotation = rotation;
            // Taking the absolute sine and cosine of the rotation in degrees gives the box size.
            // At 30°, a 100 by 50 shape becomes about 111.6 wide and 93.3 high. At 90°, width and
            // height swap.
            var angle = Math.Sin((rotation / 180F) * Math.PI);
            var cosAngle = Math.Cos((rotation / 180F) * Math.PI);
            if (angle < 0)
            {
                angle = -angle;
            }
            if (cosAngle < 0)
            {
                cosAngle = -cosAngle;
            }

            ActualWidth = height * angle + width * cosAngle;
            ActualHeight = height * cosAngle + width * angle;
        }

        public Shape Shape { get; set; }

        public double Left => Shape.Left;

        public double Top => Shape.Top;

        public double Width { get; set; }

        public double Height { get; set; }

        public double Rotation { get; set; }

        public double ActualWidth { get; set; }

        public double ActualHeight { get; set; }
    }
}
