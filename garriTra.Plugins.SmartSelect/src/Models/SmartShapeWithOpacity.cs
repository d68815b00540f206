/*
 * Supplies a shape's fill transparency, scaled to the range 0 to 100, for tolerance-based
 * filtering. A hidden fill yields null.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.SmartSelect.Models
{
    public class SmartShapeWithOpacity : SmartShapeWithDoubleValue
    {
        public override SmartShapeStyle SmartShapeStyle => SmartShapeStyle.Opacity;

        public override double? GetValue(Shape shape)
        {
            // A transparency of 0.25 becomes 25, so the tolerance is measured in percentage
            // points.
            return shape.Fill.Visible == Microsoft.Office.Core.MsoTriState.msoTrue
                ? new double?(shape.Fill.Transparency * 100f)
                : null;
        }
    }
}
