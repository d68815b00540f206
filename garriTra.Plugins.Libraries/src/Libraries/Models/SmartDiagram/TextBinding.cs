/*
 * Writes a value property as text into every listed shape, formatted with the format string held
 * by a second, string property.
 */
using System.Collections.Generic;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.SmartDiagram.Shared;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.Libraries.Models.SmartDiagram
{
    public class TextBinding : ShapesBinding<IValueProperty, IShapesParameters>, ITextBinding
    {
        private readonly IStringProperty _stringProperty;
        public IStringProperty StringProperty => _stringProperty;

        public TextBinding(ShapesParameters parameters, ValueProperty property, StringProperty stringProperty) : base(parameters, property)
        {
            _stringProperty = stringProperty;
        }

        public override void ApplyShapes(List<Shape> shapes)
        {
            var format = this.StringProperty.Value;
            // Percent properties are shown through PercentValue and others through the raw value;
            // both use the same format string.
            var text = this.Property.IsPercentValue ? ((ValueProperty)this.Property).PercentValue().ToString(format) : this.Property.Value.ToString(format);

            foreach (var shape in shapes)
            {
                // Word wrap is turned off so the text does not wrap within the shape's width.
                shape.TextFrame2.WordWrap = MsoTriState.msoFalse;
                shape.TextFrame.TextRange.Text = text;
            }
        }
    }
}
