/*
 * Supplies a shape's outline weight for tolerance-based numeric filtering. An invisible line
 * yields null instead of its stored weight.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.SmartSelect.Models
{
    public class SmartShapeWithLineWeight : SmartShapeWithDoubleValue
    {
        public override SmartShapeStyle SmartShapeStyle => SmartShapeStyle.LineWeight;

        public override double? GetValue(Shape shape)
        {
            return shape.Line.Visible == Microsoft.Office.Core.MsoTriState.msoTrue
                ? new double?(shape.Line.Weight)
                : null;
        }
    }
}
