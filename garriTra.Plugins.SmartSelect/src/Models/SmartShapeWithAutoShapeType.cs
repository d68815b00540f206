/*
 * Reports a shape's auto-shape type as an integer for exact-match filtering, with a tooltip from
 * the localized resources. A shape that is not an auto shape yields null, so it matches only a
 * null current value.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.SmartSelect.Properties;
using System;

namespace garriTra.Plugins.SmartSelect.Models
{
    public class SmartShapeWithAutoShapeType : SmartShapeWithEnumValue
    {
        public SmartShapeWithAutoShapeType()
        {
            ToolTip = Resources.SmartShapeStyle_AutoShapeType_ToolTip;
        }

        public override SmartShapeStyle SmartShapeStyle => SmartShapeStyle.AutoShapeType;

        public override int? GetValue(Shape shape)
        {
            return shape.Type != MsoShapeType.msoAutoShape ? null : new int?((int)shape.AutoShapeType);
        }
    }
}
