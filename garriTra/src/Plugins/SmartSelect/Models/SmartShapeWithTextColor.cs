/*
 * Supplies the font colour of a shape's text for colour-tolerance matching.
 */
using ColorSpaces;
using garriTra.Plugins.SmartSelect.Extensions;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.SmartSelect.Models {
    public class SmartShapeWithTextColor : SmartShapeWithRgbValue {
        public override SmartShapeStyle SmartShapeStyle => SmartShapeStyle.TextColor;

        public override IColorSpace GetValue( Shape shape ) {
            try {
                // Shapes without a text frame, or with a frame that has no text, yield null. The
                // colour is read from the whole text range, and any exception during the read also
                // yields null.
                return shape.HasTextFrame != Microsoft.Office.Core.MsoTriState.msoTrue ||
                    shape.TextFrame.HasText != Microsoft.Office.Core.MsoTriState.msoTrue ?
                    null :
                    shape.TextFrame.TextRange.Font.Color.RGB.ToRgbColor();
            } catch {
                return null;
            }
        }
    }
}
