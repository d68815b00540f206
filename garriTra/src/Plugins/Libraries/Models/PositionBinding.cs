using garriTra.Plugins.Libraries.Models;
using Microsoft.Office.Interop.PowerPoint;
using System;

namespace garriTra.Plugins.Libraries.Models
{
    public class PositionBinding : RelativeShapeBinding<ValueProperty, PositionParameters>
    {
        public PositionBinding(PositionParameters parameters, ValueProperty property)
         : base(parameters, property)
        {
        }

        public override void ApplyShapes(Shape valueShape, Shape relativeShape)
        {
            var parameters = Parameters;
            if (parameters == null) return;
            var property = Property;
            if (property == null) return;

            // The factor scales both axes unless an axis is set to Stretch.
            var factor = property.PercentValue();
            var rw = relativeShape.Width;
            var rh = relativeShape.Height;
            // The diagonal of the relative shape is the starting size when the minimum size is
            // reserved. For example, 300 by 400 gives 500.
            var rad = Math.Sqrt(rw * rw + rh * rh); ;

            // set width
            var hAlign = parameters.HorizontalAlignment;
            var hFactor = hAlign == HorizontalAlignmentKind.Stretch ? 1f : factor;
            // With the minimum size reserved the width runs from the diagonal at factor 0 to the
            // full width at factor 1. For example, rw 300, rad 500 and factor 0.5 give 400, where the plain mode
            // gives 150.
            var valueWidth = parameters.IsMinimumSizeReserved ? rad + (rw - rad) * hFactor : rw * hFactor;
            valueShape.Width = (float)valueWidth;
            // The offset uses the computed width, so width must be settled before X is set. For
            // example, Center with rw 300 and width 150 gives 75.
            double xOffset = 0;
            switch (hAlign)
            {
                case HorizontalAlignmentKind.Center: xOffset = (rw - valueWidth) / 2; break;
                case HorizontalAlignmentKind.Right: xOffset = rw - valueWidth; break;
                case HorizontalAlignmentKind.Left: xOffset = 0; break;
                case HorizontalAlignmentKind.Stretch: xOffset = 0; break;
            }
            valueShape.Left = (float)(relativeShape.Left + xOffset);

            // set height
            var vAlign = parameters.VerticalAlignment;
            var vFactor = vAlign == VerticalAlignmentKind.Stretch ? 1f : factor;
            // This is the same mapping as the width, using the height instead. With Stretch, the
            // factor is 1, so the height equals rh.
            var valueHeight = parameters.IsMinimumSizeReserved ? rad + (rh - rad) * vFactor : rh * vFactor;
            valueShape.Height = (float)valueHeight;
            double yOffset = 0;
            switch (vAlign)
            {
                case VerticalAlignmentKind.Middle: yOffset = (rh - valueHeight) / 2; break;
                case VerticalAlignmentKind.Bottom: yOffset = rh - valueHeight; break;
                case VerticalAlignmentKind.Top: yOffset = 0; break;
                case VerticalAlignmentKind.Stretch: yOffset = 0; break;
            }
            valueShape.Top = (float)(relativeShape.Top + yOffset);
        }
    }
}
