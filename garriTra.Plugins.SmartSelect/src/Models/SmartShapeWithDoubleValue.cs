/*
 * Base for numeric style filters that show a slider. A shape passes when the filter is unchecked,
 * when both values are null, or when its value lies within the tolerance of the current value.
 */
using Microsoft.Office.Interop.PowerPoint;
using System;

namespace garriTra.Plugins.SmartSelect.Models
{
    public abstract class SmartShapeWithDoubleValue : SmartShape<double?>
    {
        internal SmartShapeWithDoubleValue()
        {
            HasSlider = true;
        }

        public override bool IsNeedToSelect(Shape shape)
        {
            if (!IsChecked) return true;

            double? shapeValue = GetValue(shape);

            if (!shapeValue.HasValue || !CurrentValue.HasValue)
            {
                return (!shapeValue.HasValue && !CurrentValue.HasValue);
            }

            // The bound is inclusive: with a current value of 2.0 and a tolerance of 0.5, a shape
            // value of 2.5 passes and 2.6 fails.
            return Math.Abs(shapeValue.Value - CurrentValue.Value) <= ToleranceValue;
        }
    }
}
