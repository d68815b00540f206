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

        /// <summary>
        /// The value property is not read here. Only the parameters decide the position.
        /// </summary>
        public override void ApplyShapes(Shape valueShape, Shape relativeShape)
        {
            var parameters = Parameters;
            if (parameters == null) return;

            // Padding is a fraction of the relative shape's size, and margin is a fraction of this
            // shape's own size. For example, padding 0.1 on a width of 200 adds 20.
            valueShape.SetX(relativeShape.X() + (float)parameters.HorizontalOffset +
                relativeShape.Width() * (float)parameters.HorizontalPadding + valueShape.Width() * (float)parameters.HorizontalMargin);
            valueShape.SetY(relativeShape.Y() + (float)parameters.VerticalOffset +
                relativeShape.Height() * (float)parameters.VerticalPadding + valueShape.Height() * (float)parameters.VerticalMargin);
        }
    }
}
