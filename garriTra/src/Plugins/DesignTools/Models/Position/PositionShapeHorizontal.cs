/*
 * Scales the shapes in a range along the horizontal axis only, so the source box's left edge and
 * width match the target's. Each shape's offset from source.Left and its width are multiplied by
 * one ratio. Top and height are left alone, and each shape's aspect lock is put back afterwards.
 */
using garriTra.Helpers.ShapesHelper;
using Microsoft.Office.Interop.PowerPoint;
using System.Linq;
using System.Windows;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    public class PositionShapeHorizontal : PositionShapeBase
    {
        private readonly PositionMode _mode;
        public override PositionMode Mode => this._mode;

        public override Point GetSourcePoint(Rect source) => new Point(source.GetCenter().X, source.GetCenter().Y);

        public override void ApplyTargetRect(ShapeRange shapeRange, Rect source, Rect target)
        {
            // A zero source width would divide by zero, so the ratio falls back to 1. Example:
            // widths 50 to 150 give a ratio of 3.
            var ratio = source.Width == 0 ? 1 : target.Width / source.Width;
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in shapeRange.OfType<Microsoft.Office.Interop.PowerPoint.Shape>())
            {
                var rect = shape.GetRect();
                var left = target.Left + (rect.Left - source.Left) * ratio;
                var width = rect.Width * ratio;
                var lockAspectRatio = shape.LockAspectRatio;
                shape.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoFalse;
                shape.Left = (float)left;
                shape.Width = (float)width;
                shape.LockAspectRatio = lockAspectRatio;
            }
        }

        public PositionShapeHorizontal() : base()
        {
            this._mode = PositionMode.Horizontal;
        }
    }
}
