/*
 * Supplies a shape's outline weight as a nullable double for selection by line thickness.
 */
using garriTra.Plugins.SmartSelect.Extensions;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.SmartSelect.Models {
    public class SmartShapeWithLineWeight : SmartShapeWithDoubleValue {
        public override SmartShapeStyle SmartShapeStyle => SmartShapeStyle.LineWeight;

        public override double? GetValue( Shape shape ) {
            try {
                // Only a visible outline reports its weight. Otherwise, or if the read throws, the
                // value is null.
                return shape.Line.Visible == Microsoft.Office.Core.MsoTriState.msoTrue ? ( double? )shape.Line.Weight : null;
            } catch {
                return null;
            }
        }
    }
}
