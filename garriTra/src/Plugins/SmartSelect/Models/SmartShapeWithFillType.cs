/*
 * Reports a shape's fill type as an integer enum value for smart selection, with a tooltip key
 * taken from the class name.
 */
using System;
using garriTra.Plugins.SmartSelect.Extensions;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.SmartSelect.Models {
    public class SmartShapeWithFillType : SmartShapeWithEnumValue {
        public SmartShapeWithFillType() {
            ToolTipKey = nameof(SmartShapeWithFillType);
        }
        public override SmartShapeStyle SmartShapeStyle => SmartShapeStyle.FillType;

        public override int? GetValue( Shape shape ) {
            try {
                // A hidden fill yields null instead of its type, so it is treated as having no
                // fill type. A failed COM read also yields null.
                return shape.Fill.Visible == Microsoft.Office.Core.MsoTriState.msoTrue ? ( int? )shape.Fill.Type : null;
            } catch {
                return null;
            }
        }
    }
}
