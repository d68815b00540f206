/*
 * Moves one shape relative to a reference shape using only the parameters' offsets; only Left and
 * Top are set, so its size is left unchanged.
 */
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.SmartDiagram.Shared;

namespace garriTra.Plugins.Libraries.Models.SmartDiagram
{
    public class RelativePositionBinding : RelativeShapeBinding<IValueProperty, IRelativePositionParameters>, IRelativePositionBinding
    {
        public RelativePositionBinding(RelativePositionParameters parameters, ValueProperty property) : base(parameters, property)
        {
        }

        public override void ApplyShapes(Shape valueShape, Shape relativeShape)
        {
            var parameters = this.Parameters;
            // Each coordinate adds a constant, a fraction of the reference size and a fraction of
            // the shape's own size: left 100, width 200, offset 10, fractions 0.5 and -0.5 with
            // own width 40 give 100 + 10 + 100 − 20 = 190.
            valueShape.Left = relativeShape.Left + (float)parameters.OffsetX +
                relativeShape.Width * (float)parameters.OffsetXPercentByRelativeShape +
                valueShape.Width * (float)parameters.OffsetXPercentByValueShape;
            valueShape.Top = relativeShape.Top + (float)parameters.OffsetY +
                relativeShape.Height * (float)parameters.OffsetYPercentByRelativeShape +
                valueShape.Height * (float)parameters.OffsetYPercentByValueShape;
        }
    }
}
