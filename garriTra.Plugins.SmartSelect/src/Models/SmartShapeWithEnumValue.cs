/*
 * Base for integer-coded style filters with no slider. A shape passes when the filter is
 * unchecked, when both values are null, or when its value equals the current value exactly.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.SmartSelect.Models
{
    public abstract class SmartShapeWithEnumValue : SmartShape<int?>
    {
        internal SmartShapeWithEnumValue()
        {
            HasSlider = false;
        }

        public override bool IsNeedToSelect(Shape shape)
        {
            if (!IsChecked) return true;

            int? shapeValue = GetValue(shape);

            if (!shapeValue.HasValue || !CurrentValue.HasValue)
            {
                return (!shapeValue.HasValue && !CurrentValue.HasValue);
            }

            // No tolerance applies here, unlike the double and color filters.
            return CurrentValue.Value == shapeValue.Value;
        }
    }
}
