/*
 * Moves every shape sideways by one shared amount, so the source box's left edge lands on the
 * target's left edge. Sizes and vertical positions do not change.
 */
using garriTra.Helpers.ShapesHelper;
using Microsoft.Office.Interop.PowerPoint;
using MoreLinq;
using System.Linq;
using System.Windows;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    public class PositionShapeLeft : PositionShapeBase
    {
        private readonly PositionMode _mode;
        public override PositionMode Mode => this._mode;

        /// <summary>
        /// Only the X value matters for this mode, so Y is fixed at 0.
        /// </summary>
        public override Point GetSourcePoint(Rect source) => new Point(source.Left, 0);

        public override void ApplyTargetRect(ShapeRange shapeRange, Rect source, Rect target)
        {
            // Example: source.Left 40 and target.Left 10 give x = −30, so each shape moves 30 to
            // the left.
            var x = target.Left - source.Left;
            shapeRange.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().ForEach(shape =>
            {
                var rect = shape.GetRect();
                shape.Left = (float)(rect.Left + x);
            });
        }

        public PositionShapeLeft() : base()
        {
            this._mode = PositionMode.Left;
        }
    }
}
