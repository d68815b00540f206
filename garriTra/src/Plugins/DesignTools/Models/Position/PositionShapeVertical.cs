/*
 * Stretches a selection vertically to fill the target rectangle's height. Each shape's distance
 * from the source top and each shape's height are scaled by the same ratio, so the spacing keeps
 * its proportions. Horizontal position and width are not touched.
 */
using garriTra.Helpers.ShapesHelper;
using System;
using System.Linq;
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    /// <summary>
    /// 垂直间距
    /// </summary>
    public class PositionShapeVertical : PositionShapeBase
    {
        private readonly PositionMode _mode;

        public override PositionMode Mode => _mode;

        public override Point GetSourcePoint(Rect source)
        {
            return new Point(source.Left, source.Top);
        }

        public override void ApplyTargetRect(ShapeRange shapeRange, Rect source, Rect target)
        {
            var step = 1d;
            var sourceHeight = source.Height;
            // A source of zero height would divide by zero, so the ratio falls back to 1. Example:
            // a source at top 100 with height 50 and a target at top 0 with height 200 give a step
            // of 4.
            step = sourceHeight.Equals(0d) ? 1 : target.Height / source.Height;

            foreach (Shape shape in shapeRange.OfType<Shape>())
            {
                var shapeRect = shape.GetRect();
                // The value called left becomes the shape's new Top: its offset from the source
                // top is scaled and added to the target top. Example: a shape top of 120 gives 0 +
                // 20 * 4 = 80. The value called top is the new height, so a height of 10 becomes
                // 40.
                var left = target.Top + (shapeRect.Top - source.Top) * step;
                var top = shapeRect.Height * step;

                shape.Top = (float)left;
                shape.Height = (float)top;
            }
        }

        public PositionShapeVertical()
        {
            _mode = PositionMode.Vertical;
        }
    }
}
