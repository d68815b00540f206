/*
 * Base class for colour styles. It decides whether a shape matches the reference colour by their
 * CIEDE2000 difference, clamped to the tolerance maximum and then compared with the tolerance
 * setting.
 */
using ColorSpaces;
using ColorSpaces.Comparers;
using garriTra.Plugins.SmartSelect.Extensions;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.SmartSelect.Models {
    public abstract class SmartShapeWithRgbValue : SmartShape<IColorSpace> {
        private readonly CieDe2000Comparer _colorComparer;

        internal SmartShapeWithRgbValue() {
            HasSlider = true;
            _colorComparer = new CieDe2000Comparer();
        }

        public override bool IsNeedToSelect( Shape shape ) {
            // An unchecked style places no constraint, so every shape passes this filter.
            if ( !IsChecked ) {
                return true;
            }
            bool result;
            var color = GetValue( shape );
            if ( CurrentValue != null && color != null ) {
                var diff = _colorComparer.Compare( CurrentValue, color );
                // Clamping means a tolerance set to its maximum accepts any pair of non-null
                // colours. For example, with a maximum of 100, a difference of 140 becomes 100 and
                // passes at tolerance 100.
                diff = diff > ToleranceMaximumValue ? ToleranceMaximumValue : diff;
                result = diff <= ToleranceValue;
            } else {
                // When either colour is missing, the shape matches only if both are null.
                result = color == null && CurrentValue == null;
            }

            return result;
        }
    }
}
