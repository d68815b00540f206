/*
 * Reads the font color of a shape's text range as RGB for color-distance filtering. A shape with
 * no text frame, or with a frame that holds no text, yields null.
 */
using ColorSpaces;
using ColorSpaces.Converters;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.SmartSelect.Models
{
    public class SmartShapeWithTextColor : SmartShapeWithRgbValue
    {
        public override SmartShapeStyle SmartShapeStyle => SmartShapeStyle.TextColor;

        public override IColorSpace GetValue(Shape shape)
        {
            return shape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue
                    && shape.TextFrame.HasText == Microsoft.Office.Core.MsoTriState.msoTrue ?
                    LongConverter.ToRgb(shape.TextFrame.TextRange.Font.Color.RGB) : null;
        }
    }
}
