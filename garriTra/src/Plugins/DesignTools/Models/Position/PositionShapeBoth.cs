/*
 * Moves and stretches every shape in a range so that the box `source` maps onto the box `target`,
 * scaling width and height independently. Each shape keeps its relative place inside the box: its
 * offset from the source's top-left corner and its size are both multiplied by the same per-axis
 * ratios.
 */
using garriTra.Helpers.ShapesHelper;
using Microsoft.Office.Interop.PowerPoint;
using System.Linq;
using System.Windows;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    public class PositionShapeBoth : PositionShapeBase
    {
        private readonly PositionMode _mode;
        public override PositionMode Mode => this._mode;

        public override Point GetSourcePoint(Rect source) => new Point(source.GetCenter().X, source.GetCenter().Y);

        public override void ApplyTargetRect(ShapeRange shapeRange, Rect source, Rect target)
        {
            double x, y;
            // A zero source size would divide by zero, so the ratio falls back to 1 on that axis.
            // Example: source width 100 and target width 200 give x = 2.
            x = source.Width == 0 ? 1 : target.Width / source.Width;
            y = source.Height == 0 ? 1 : target.Height / source.Height;
            foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in shapeRange.OfType<Microsoft.Office.Interop.PowerPoint.Shape>())
            {
                var position = shape.GetRect();
                // Continuing the example, a shape 10 right of source.Left with width 30 ends up 20
                // right of target.Left with width 60.
                var rect = new Rect(target.Left + (position.Left - source.Left) * x,
                     target.Top + (position.Top - source.Top) * y,
                     position.Width * x,
                     position.Height * y);
                // Unlocking stops PowerPoint from tying height to width during an uneven resize.
                // The lock is left off afterwards.
                shape.LockAspectRatio = Microsoft.Office.Core.MsoTriState.msoFalse;
                shape.RestoreRect(rect);
            }
        }

        public PositionShapeBoth() : base()
        {
            this._mode = PositionMode.Both;
        }
    }
}
