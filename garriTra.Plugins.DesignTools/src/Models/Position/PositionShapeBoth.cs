/*
 * Position strategy for mode Both: the source anchor is the centre point. ApplyTargetRect maps
 * each shape from the source rectangle into the target, scaling both offsets and sizes.
 */
using System.Linq;
using System.Windows;
using garriTra.Helpers.ShapesHelper;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    public class PositionShapeBoth : PositionShapeBase
    {
        private readonly PositionMode mode = PositionMode.Both;

        public override PositionMode Mode
        {
            get { return mode; }
        }

        public override Point GetSourcePoint(Rect source)
        {
            return source.GetCenter();
        }

        public override void ApplyTargetRect(ShapeRange shapeRange, Rect source, Rect target)
        {
            // A zero-width or zero-height source uses a ratio of 1, which avoids dividing by zero.
            var wRatio = source.Width.Equals(0) ? 1 : target.Width / source.Width;
            var hRatio = source.Height.Equals(0) ? 1 : target.Height / source.Height;
            foreach (Shape item in shapeRange.OfType<Shape>())
            {
                var start = item.GetRect();
                // Example: source (0,0,100,50) and target (200,100,200,100) give ratios 2 and 2. A
                // shape at (10,10,20,20) becomes (220,120,40,40).
                var t = new Rect(target.X + (start.X - source.X) * wRatio,
                   target.Y + (start.Y - source.Y) * hRatio,
                   start.Width * wRatio,
                   start.Height * hRatio);

                // The aspect lock is cleared so that width and height can scale by different
                // ratios.
                item.LockAspectRatio = MsoTriState.msoFalse;
                item.RestoreRect(t);
            }
        }
    }
}
