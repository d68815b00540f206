/*
 * Moves a selection so its left edge lands on the nearest stop strictly before it, shifting every
 * shape by the same amount.
 */
using System.Windows;
using garriTra.Helpers.ShapesHelper;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    public class PositionShapeLeft : PositionShapeBase
    {
        public override PositionMode Mode { get; }

        public override Point GetSourcePoint(Rect source)
        {
            // Y is ignored; only the x stops choose the band.
            return new Point(source.Left, 0);
        }

        public override void ApplyTargetRect(ShapeRange shapeRange, Rect source, Rect target)
        {
            // A left edge at 150 with stops 0, 200 and 960 gives target left 0, a shift of -150; a
            // left edge already at 0 stays put.
            var space = target.Left - source.Left;
            foreach (Shape shape in shapeRange)
            {
                shape.Left = (float)(shape.GetRect().Left + space);
            }
        }

        public PositionShapeLeft()
        {
            Mode = PositionMode.Left;
        }
    }
}
