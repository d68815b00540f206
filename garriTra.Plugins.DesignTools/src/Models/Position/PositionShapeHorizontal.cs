/*
 * Stretches a selection horizontally to fill the x band around its center, scaling each shape's
 * width and its offset from the selection's left edge by one factor.
 */
using System.Windows;
using garriTra.Helpers.ShapesHelper;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    public class PositionShapeHorizontal : PositionShapeBase
    {
        public override PositionMode Mode { get; }

        public override Point GetSourcePoint(Rect source)
        {
            return source.GetCenter();
        }

        public override void ApplyTargetRect(ShapeRange shapeRange, Rect source, Rect target)
        {
            // A zero-width selection keeps scale 1 instead of dividing by zero, so its shapes only
            // move to the band's left edge.
            var scale = source.Width.Equals(0) ? 1 : target.Width / source.Width;
            foreach (Shape shape in shapeRange)
            {
                var shapeSource = shape.GetRect();
                // Source X 100 and width 50 in band 0–200 give scale 4; a shape at X 110 with
                // width 20 gets left 40 and width 80.
                var left = target.X + (shapeSource.X - source.X) * scale;
                var width = shapeSource.Width * scale;

                // The aspect lock is cleared so that setting Width leaves Height alone, then put
                // back to the shape's own setting.
                var lockAspectRatio = shape.LockAspectRatio;
                shape.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoFalse;
                shape.Left = (float)left;
                shape.Width = (float)width;
                shape.LockAspectRatio = lockAspectRatio;
            }
        }

        public PositionShapeHorizontal()
        {
            Mode = PositionMode.Horizontal;
        }
    }
}
