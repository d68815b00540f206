/*
 * Reads a shape's solid fill colour for colour-based smart selection.
 */
using System;
using ColorSpaces;
using garriTra.Plugins.SmartSelect.Extensions;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.SmartSelect.Models {
    public class SmartShapeWithFillForeColor : SmartShapeWithRgbValue {
        public override SmartShapeStyle SmartShapeStyle => SmartShapeStyle.FillForeColor;

        public override IColorSpace GetValue( Shape shape ) {
            try {
                // Only a visible solid fill yields a colour. Other fill types, hidden fills and
                // any exception caught below give null, so such shapes count as having no colour.
                return !( shape.Fill.Visible == Microsoft.Office.Core.MsoTriState.msoTrue && shape.Fill.Type == Microsoft.Office.Core.MsoFillType.msoFillSolid ) ? null : shape.Fill.ForeColor.RGB.ToRgbColor();
            } catch {
                return null;
            }
        }
    }
}
