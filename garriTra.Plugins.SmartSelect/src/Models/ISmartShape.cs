/*
 * Contract for a PowerPoint shape-matching criterion, exposing an optional tolerance slider's
 * range, step and format, and a per-shape selection test.
 */
using Microsoft.Office.Interop.PowerPoint;
using System.Runtime.Serialization;

namespace garriTra.Plugins.SmartSelect.Models
{
    public interface ISmartShape
    {
        bool HasSlider { get; }

        string ToolTip { get; }

        bool IsChecked { get; set; }

        double ToleranceMaximumValue { get; }

        double ToleranceMinimumValue { get; }

        SmartShapeStyle SmartShapeStyle { get; }

        /// <summary>
        /// Only the current tolerance is settable; its bounds and interval are read-only.
        /// </summary>
        double ToleranceValue { get; set; }

        double ToleranceInterval { get; }

        string ToleranceStringFormat { get; }

        void InitializeShape(Shape shape);

        bool IsNeedToSelect(Shape shape);
    }

    /// <summary>
    /// Marked for data contract serialization.
    /// </summary>
    [DataContract]
    public enum SmartShapeStyle
    {
        AutoShapeType,
        FillType,
        FillForeColor,
        LineColor,
        LineWeight,
        Opacity,
        TextColor
    }
}
