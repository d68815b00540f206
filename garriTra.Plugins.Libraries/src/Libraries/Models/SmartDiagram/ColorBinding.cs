/*
 * Recolors a list of shapes from one color property. The stored color is cloned, and a theme color
 * is shifted by the brightness and accent offsets. The result then goes to each shape's fill, line
 * or text color, as the parameters' kind selects.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.SmartDiagram.Shared;
using garriTra.Models.OfficeColor;
using Microsoft.Office.Core;

namespace garriTra.Plugins.Libraries.Models.SmartDiagram
{
    public class ColorBinding : ShapesBinding<IColorProperty, IColorParameters>, IColorBinding
    {
        public ColorBinding(ColorParameters parameters, ColorProperty property) : base(parameters, property)
        {
        }

        public override void ApplyShapes(List<Shape> shapes)
        {
            var parameters = this.Parameters;

            // Cloning keeps the offsets below from altering the property's own color; a null value
            // or a clone that is not an OfficeColor leaves the shapes untouched.
            var roughValue = Property.Value?.Clone() as OfficeColor;
            if (roughValue == null) return;

            // https://download.microsoft.com/documents/uk/officeit/documents/expert/pptx-color-theme.pdf
            if (roughValue is OfficeThemeColor officeThemeColor)
            {
                var brightness = officeThemeColor.Brightness;
                // Moves brightness the given fraction of the way toward 1, e.g. 0.2 with offset
                // 0.5 gives 0.2 + 0.8 × 0.5 = 0.6.
                officeThemeColor.Brightness = brightness + (1 - brightness) * parameters.BrightnessOffset;
                var objectThemeColor = (int)officeThemeColor.ObjectThemeColor;
                // Adds the accent offset to the scheme index and wraps at 16, so index 14 plus 4
                // becomes 2.
                officeThemeColor.ObjectThemeColor = (MsoThemeColorSchemeIndex)((objectThemeColor + parameters.AccentOffset) % 16);
                roughValue = officeThemeColor;
            }

            var applyShape = default(System.Action<Shape>);
            switch (parameters.Type)
            {
                case ColorFormatKind.Fill:
                    applyShape = shape =>
                    {
                        roughValue.ApplyTo(shape.Fill.ForeColor);
                    };
                    break;
                case ColorFormatKind.Line:
                    applyShape = shape =>
                    {
                        roughValue.ApplyTo(shape.Line.ForeColor);
                    };
                    break;
                case ColorFormatKind.Text:
                    applyShape = shape =>
                    {
                        roughValue.ApplyTo(shape.TextFrame2.TextRange.Font.Fill.ForeColor);
                    };
                    break;
                default: break;
            }
            // Any other kind leaves no action, so no shape is changed.
            if (applyShape == null) return;

            foreach (var shape in shapes)
            {
                applyShape(shape);
            }
        }
    }
}
