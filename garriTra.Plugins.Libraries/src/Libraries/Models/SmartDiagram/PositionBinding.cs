/*
 * Sizes and places one shape inside a reference shape in proportion to a value property's percent.
 * Each axis either stretches to full size or scales by that percent. The shape is then aligned to
 * the reference shape's left, center or right edge, and to its top, middle or bottom.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.SmartDiagram.Shared;

namespace garriTra.Plugins.Libraries.Models.SmartDiagram
{
    public class PositionBinding : RelativeShapeBinding<IValueProperty, IPositionParameters>, IPositionBinding
    {
        public PositionBinding(PositionParameters parameters, ValueProperty property) : base(parameters, property)
        {
        }

        public override void ApplyShapes(Shape valueShape, Shape relativeShape)
        {
            var parameters = this.Parameters;
            var percent = ((ValueProperty)this.Property).PercentValue();

            var valueShapeWidth = relativeShape.Width;
            var valueShapeHeight = relativeShape.Height;
            // The smaller side of the reference shape becomes the floor size when
            // IsMinimumSizeReserved is set.
            var minSize = System.Math.Min(relativeShape.Width, relativeShape.Height);

            var horizontalAlignment = parameters.HorizontalAlignment;
            var widthPercent = horizontalAlignment == HorizontalAlignmentKind.Stretch ? 1 : percent;
            // For a 200 by 50 reference shape at 0.4, the reserved width is 50 + 150 × 0.4 = 110,
            // otherwise 200 × 0.4 = 80.
            var newWidth = parameters.IsMinimumSizeReserved ? minSize + (valueShapeWidth - minSize) * widthPercent : valueShapeWidth * widthPercent;
            valueShape.Width = (float)newWidth;

            var offsetX = 0.0;
            switch (horizontalAlignment)
            {
                case HorizontalAlignmentKind.Center:
                    // Centering 110 in 200 gives an offset of 45.
                    offsetX = (valueShapeWidth - newWidth) / 2;
                    break;
                case HorizontalAlignmentKind.Right:
                    offsetX = valueShapeWidth - newWidth;
                    break;
                case HorizontalAlignmentKind.Left:
                case HorizontalAlignmentKind.Stretch:
                default:
                    offsetX = 0;
                    break;
            }
            // Offsets are measured from the reference shape's left edge, not from the value
            // shape's old position.
            valueShape.Left = (float)(relativeShape.Left + offsetX);

            var verticalAlignment = parameters.VerticalAlignment;
            // Height follows the same rules as width, using the same percent and floor size.
            var heightPercent = verticalAlignment == VerticalAlignmentKind.Stretch ? 1 : percent;
            var newHeight = parameters.IsMinimumSizeReserved ? minSize + (valueShapeHeight - minSize) * heightPercent : valueShapeHeight * heightPercent;

            valueShape.Height = (float)newHeight;

            var offsetY = 0.0;
            switch (verticalAlignment)
            {
                case VerticalAlignmentKind.Middle:
                    offsetY = (valueShapeHeight - newHeight) / 2;
                    break;
                case VerticalAlignmentKind.Bottom:
                    offsetY = (valueShapeHeight - newHeight);
                    break;
                case VerticalAlignmentKind.Top:
                case VerticalAlignmentKind.Stretch:
                default:
                    offsetY = 0;
                    break;
            }
            valueShape.Top = (float)(relativeShape.Top + offsetY);
        }
    }
}
