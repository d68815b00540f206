/*
 * Moves a value shape relative to a reference shape: its left and top become the reference shape's
 * position plus a fixed offset plus fractions of both shapes' sizes.
 */
using garriTra.Plugins.Libraries.Models;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Libraries.Models
{
    public class RelativePositionBinding : RelativeShapeBinding<ValueProperty, RelativePositionParameters>
    {
        public RelativePositionBinding(RelativePositionParameters parameters, ValueProperty property)
         : base(parameters, property)
        {
        }

        public override void ApplyShapes(Shape valueShape, Shape relativeShape)
        {
            var parameters = Parameters;
            // Without parameters the value shape stays where it is.
            if (parameters == null) return;

            // For example, reference Left 100 and Width 200, OffsetX 10,
            // OffsetXPercentByRelativeShape 0.5, OffsetXPercentByValueShape -0.5 and value width
            // 40 give 100 + 10 + 100 - 20 = 190.
            valueShape.Left = (relativeShape.Left + (float)parameters.OffsetX +
                relativeShape.Width * (float)parameters.OffsetXPercentByRelativeShape + valueShape.Width * (float)parameters.OffsetXPercentByValueShape);
            valueShape.Top = (relativeShape.Top + (float)parameters.OffsetY +
                relativeShape.Height * (float)parameters.OffsetYPercentByRelativeShape + valueShape.Height * (float)parameters.OffsetYPercentByValueShape);
        }
    }
}
