/*
 * Supplies a shape's outline colour to the colour-tolerance matching in SmartShapeWithRgbValue.
 */
using ColorSpaces;
using garriTra.Plugins.SmartSelect.Extensions;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.SmartSelect.Models {
    public class SmartShapeWithLineColor : SmartShapeWithRgbValue {

        public override SmartShapeStyle SmartShapeStyle => SmartShapeStyle.LineColor;

        public override IColorSpace GetValue( Shape shape ) {
            try {
                // A hidden outline, or any exception while reading it, yields null, which matches
                // only a reference value that is also null.
                return shape.Line.Visible != Microsoft.Office.Core.MsoTriState.msoTrue ? null : shape.Line.ForeColor.RGB.ToRgbColor();
            } catch {
                return null;
            }
        }
    }
}
