/*
 * Shifts all shapes sideways by one shared amount, so the horizontal centre of the source box
 * matches the target's centre. Vertical positions and sizes are kept.
 */
using garriTra.Helpers.ShapesHelper;
using Microsoft.Office.Interop.PowerPoint;
using MoreLinq;
using System.Linq;
using System.Windows;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    public class PositionShapeCenter : PositionShapeBase
    {
        private readonly PositionMode _mode;
        public override PositionMode Mode => this._mode;

        public override Point GetSourcePoint(Rect source) => new Point(source.GetCenter().X, source.GetCenter().Y);

        public override void ApplyTargetRect(ShapeRange shapeRange, Rect source, Rect target)
        {
            // Example: target left 100 and width 200 put its centre at 200. Source left 20 and
            // width 60 give x = 100 + 70 − 20 = 150, so the source's new left is 170 and its
            // centre is 200.
            var x = target.Left + (target.Width - source.Width) / 2 - source.Left;
            shapeRange.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().ForEach(shape =>
            {
                var rect = shape.GetRect();
                shape.Left = (float)(rect.Left + x);
            });
        }

        public PositionShapeCenter() : base()
        {
            this._mode = PositionMode.Center;
        }
    }
}
