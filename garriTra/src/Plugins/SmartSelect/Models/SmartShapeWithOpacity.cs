/*
 * Supplies a shape's fill transparency, scaled to a percentage, as the Opacity style value.
 */
using garriTra.Plugins.SmartSelect.Extensions;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.SmartSelect.Models {
    public class SmartShapeWithOpacity : SmartShapeWithDoubleValue {
        public override SmartShapeStyle SmartShapeStyle => SmartShapeStyle.Opacity;

        public override double? GetValue( Shape shape ) {
            try {
                // A transparency of 0.25 becomes 25. A hidden fill or a failed read yields null.
                return shape.Fill.Visible == Microsoft.Office.Core.MsoTriState.msoTrue ? ( double? )( shape.Fill.Transparency * 100f ) : null;
            } catch {
                return null;
            }
        }
    }
}
