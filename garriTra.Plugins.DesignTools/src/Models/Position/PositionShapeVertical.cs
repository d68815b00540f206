/*
 * Stretches a selection vertically to fill the y band around its center, scaling each shape's
 * height and its offset from the selection's top edge by one factor.
 */
using System.Windows;
using garriTra.Helpers.ShapesHelper;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    public class PositionShapeVertical : PositionShapeBase
    {
        public override PositionMode Mode { get; }

        public override Point GetSourcePoint(Rect source)
        {
            return source.GetCenter();
        }

        public override void ApplyTargetRect(ShapeRange shapeRange, Rect source, Rect target)
        {
            // A zero-height selection keeps scale 1 instead of dividing by zero, so its shapes
            // only move to the band's top edge.
            var scale = source.Height.Equals(0) ? 1 : target.Height / source.Height;
            foreach (Shape shape in shapeRange)
            {
                var shapeSource = shape.GetRect();
                // Source Y 100 and height 50 in band 0–200 give scale 4; a shape at Y 110 with
                // height 20 gets top 40 and height 80.
                var top = target.Y + (shapeSource.Y - source.Y) * scale;
                var height = shapeSource.Height * scale;

                shape.Top = (float)top;
                shape.Height = (float)height;
            }
        }

        public PositionShapeVertical()
        {
            Mode = PositionMode.Vertical;
        }
    }
}
