/*
 * Reads a shape's outline color as RGB for color-distance filtering. A shape whose line is not
 * visible yields null and matches only a null current value.
 */
using ColorSpaces;
using ColorSpaces.Converters;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.SmartSelect.Models
{
    public class SmartShapeWithLineColor : SmartShapeWithRgbValue
    {
        public override SmartShapeStyle SmartShapeStyle => SmartShapeStyle.LineColor;

        public override IColorSpace GetValue(Shape shape)
        {
            return shape.Line.Visible == Microsoft.Office.Core.MsoTriState.msoTrue ? 
                LongConverter.ToRgb(shape.Line.ForeColor.RGB) : null;
        }
    }
}
