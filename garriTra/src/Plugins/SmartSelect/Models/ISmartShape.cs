/*
 * Describes one shape-matching criterion with a style, a check state, and a tolerance value that
 * has minimum, maximum, interval and string format; InitializeShape and IsNeedToSelect each take a
 * PowerPoint Shape, and HasSlider and ToolTipKey are read-only.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.SmartSelect.Models
{
    public interface ISmartShape
    {
        bool HasSlider { get; }

        /// <summary>
        /// 用于绑定相对应设置项的属性
        /// </summary>
        string ToolTipKey { get; }

        bool IsChecked { get; set; }

        double ToleranceMaximumValue { get; }

        double ToleranceMinimumValue { get; }

        SmartShapeStyle SmartShapeStyle { get; }

        double ToleranceValue { get; set; }

        double ToleranceInterval { get; }

        string ToleranceStringFormat { get; }

        void InitializeShape(Shape shape);

        bool IsNeedToSelect(Shape shape);
    }
}
