/*
 * Moves all shapes up or down by one shared amount, so the bottom edge of the source box lands on
 * the target's bottom edge. Sizes and horizontal positions do not change.
 */
using garriTra.Helpers.ShapesHelper;
using Microsoft.Office.Interop.PowerPoint;
using MoreLinq;
using System.Linq;
using System.Windows;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    public class PositionShapeBottom : PositionShapeBase
    {
        private readonly PositionMode _mode;
        public override PositionMode Mode => this._mode;

        /// <summary>
        /// Only the Y value matters for this mode, so X is fixed at 0.
        /// </summary>
        public override Point GetSourcePoint(Rect source) => new Point(0, source.Bottom);

        public override void ApplyTargetRect(ShapeRange shapeRange, Rect source, Rect target)
        {
            // Example: source.Bottom 300 and target.Bottom 350 give y = 50, so every shape's Top
            // grows by 50.
            var y = target.Bottom - source.Bottom;
            // A null range is skipped without error.
            shapeRange?.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().ForEach(shape =>
            {
                var rect = shape.GetRect();
                shape.Top = (float)(rect.Top + y);
            });
        }

        public PositionShapeBottom() : base()
        {
            this._mode = PositionMode.Bottom;
        }
    }
}
