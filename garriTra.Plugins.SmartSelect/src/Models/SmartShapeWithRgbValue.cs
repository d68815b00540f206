/*
 * Base for color filters. It measures the CIEDE2000 difference between the current color and a
 * shape's color, and the shape passes when that difference is within the slider tolerance.
 */
using ColorSpaces;
using ColorSpaces.Comparers;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.SmartSelect.Models
{
    public abstract class SmartShapeWithRgbValue : SmartShape<IColorSpace>
    {
        readonly CieDe2000Comparer _colorComparer;
        internal SmartShapeWithRgbValue()
        {
            HasSlider = true;
            _colorComparer = new CieDe2000Comparer();
        }

        public override bool IsNeedToSelect(Shape shape)
        {
            if (!IsChecked) return true;

            IColorSpace shapeValue = GetValue(shape);

            if (CurrentValue != null && shapeValue != null)
            {
                double distance = _colorComparer.Compare(CurrentValue, shapeValue);
                // Clamping lets the highest tolerance select every colored shape: with a maximum
                // of 100, a distance of 130 becomes 100 and passes at a tolerance of 100.
                distance = distance > ToleranceMaximumValue ? ToleranceMaximumValue : distance;

                return distance <= ToleranceValue;
            }
            return shapeValue == null && CurrentValue == null;
        }
    }
}
