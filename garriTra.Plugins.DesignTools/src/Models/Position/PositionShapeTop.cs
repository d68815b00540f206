/*
 * Moves a selection so its top edge lands on the nearest stop strictly above it, shifting every
 * shape by the same amount.
 */
using System.Windows;
using garriTra.Helpers.ShapesHelper;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    public class PositionShapeTop : PositionShapeBase
    {
        public override PositionMode Mode { get; }

        public override Point GetSourcePoint(Rect source)
        {
            // Only Y chooses the band; X is ignored.
            return new Point(0, source.Top);
        }

        public override void ApplyTargetRect(ShapeRange shapeRange, Rect source, Rect target)
        {
            // A top at 150 with stops 0, 200 and 540 gives target top 0, a shift of -150; a top
            // already at 0 stays put.
            var space = target.Top - source.Top;
            foreach (Shape shape in shapeRange)
            {
                shape.Top = (float)(shape.GetRect().Top + space);
            }
        }

        public PositionShapeTop()
        {
            Mode = PositionMode.Top;
        }
    }
}
