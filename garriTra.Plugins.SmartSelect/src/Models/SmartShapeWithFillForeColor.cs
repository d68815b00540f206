/*
 * Reads a shape's fill foreground color as RGB for color-distance filtering, but only for visible
 * solid fills. Gradient, pattern, picture or hidden fills yield null, so they match only a null
 * current value.
 */
using ColorSpaces;
using ColorSpaces.Converters;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.SmartSelect.Models
{
    public class SmartShapeWithFillForeColor : SmartShapeWithRgbValue
    {
        public override SmartShapeStyle SmartShapeStyle => SmartShapeStyle.FillForeColor;

        public override IColorSpace GetValue(Shape shape)
        {
            return shape.Fill.Visible == Microsoft.Office.Core.MsoTriState.msoTrue &&
                shape.Fill.Type == Microsoft.Office.Core.MsoFillType.msoFillSolid ?
                LongConverter.ToRgb(shape.Fill.ForeColor.RGB) : null;
        }
    }
}
