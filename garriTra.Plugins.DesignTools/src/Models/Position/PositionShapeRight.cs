/*
 * Moves a selection so its right edge lands on the first stop after it, shifting every shape by
 * the same horizontal offset.
 */
using System.Windows;
using garriTra.Helpers.ShapesHelper;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    public class PositionShapeRight : PositionShapeBase
    {
        public override PositionMode Mode { get; }

        public override Point GetSourcePoint(Rect source)
        {
            // Only X chooses the band; Y is ignored.
            return new Point(source.Right, 0);
        }

        public override void ApplyTargetRect(ShapeRange shapeRange, Rect source, Rect target)
        {
            // A right edge at 150 with stops 0, 200 and 960 moves right by 50; a right edge past
            // 960 is pulled back to 960.
            var space = target.Right - source.Right;
            foreach (Shape shape in shapeRange)
            {
                shape.Left = (float)(shape.GetRect().Left + space);
            }
        }

        public PositionShapeRight()
        {
            Mode = PositionMode.Right;
        }
    }
}
