/*
 * Reports a shape's fill type as an integer for exact-match filtering, with a tooltip from the
 * localized resources. A hidden fill yields null whatever its type.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.SmartSelect.Properties;

namespace garriTra.Plugins.SmartSelect.Models
{
    public class SmartShapeWithFillType : SmartShapeWithEnumValue
    {
        public SmartShapeWithFillType()
        {
            ToolTip = Resources.SmartShapeStyle_FillType_ToolTip;
        }

        public override SmartShapeStyle SmartShapeStyle => SmartShapeStyle.FillType;

        public override int? GetValue(Shape shape)
        {
            return shape.Fill.Visible == MsoTriState.msoTrue ? (int?)shape.Fill.Type : null;
        }
    }
}
