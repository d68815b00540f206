/*
 * Aligns a selection's top edge with the top of the target rectangle. Every shape moves by the
 * same vertical offset, so their layout relative to each other and their sizes stay the same. The
 * source point carries only the top, with X fixed at 0, and the manager uses it to choose the
 * target line.
 */
using garriTra.Helpers.ShapesHelper;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using System.Windows;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    /// <summary>
    /// 向上对齐
    /// </summary>
    public class PositionShapeTop : PositionShapeBase
    {
        private readonly PositionMode _mode;

        public override PositionMode Mode => _mode;

        public override Point GetSourcePoint(Rect source)
        {
            return new Point(0, source.Top);
        }

        public override void ApplyTargetRect(ShapeRange shapeRange, Rect source, Rect target)
        {
            // Example: with a source top of 120 and a target top of 100 the offset is -20, so each
            // shape moves up 20.
            var top = target.Top - source.Top;
            foreach (Shape shape in shapeRange.OfType<Shape>())
            {
                var shapeRect = shape.GetRect();
                shape.Top = (float)(shapeRect.Top + top);
            }
        }

        public PositionShapeTop()
        {
            _mode = PositionMode.Top;
        }
    }
}
