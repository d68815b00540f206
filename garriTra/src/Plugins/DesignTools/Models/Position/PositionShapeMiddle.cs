/*
 * Moves all shapes up or down by one shared amount, so the vertical centre of the source box
 * matches the target's vertical centre. Horizontal positions and sizes are kept.
 */
using garriTra.Helpers.ShapesHelper;
using Microsoft.Office.Interop.PowerPoint;
using MoreLinq;
using System.Linq;
using System.Windows;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    public class PositionShapeMiddle : PositionShapeBase
    {
        private readonly PositionMode _mode;
        public override PositionMode Mode => this._mode;

        public override Point GetSourcePoint(Rect source) => new Point(source.GetCenter().X, source.GetCenter().Y);

        public override void ApplyTargetRect(ShapeRange shapeRange, Rect source, Rect target)
        {
            // Example: target top 0 and height 400 put its centre at 200. Source top 50 and height
            // 100 give y = 0 + 150 − 50 = 100, so the source's new top is 150 and its centre is
            // 200.
            var y = target.Top + (target.Height - source.Height) / 2 - source.Top;
            shapeRange.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().ForEach(shape =>
            {
                var rect = shape.GetRect();
                shape.Top = (float)(rect.Top + y);
            });
        }

        public PositionShapeMiddle() : base()
        {
            this._mode = PositionMode.Middle;
        }
    }
}
