/*
 * Writes one number, formatted with a format string held in a separate string property, into the
 * text of each bound shape.
 */
using garriTra.Plugins.Libraries.Models;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using MsoTriState = Microsoft.Office.Core.MsoTriState;

namespace garriTra.Plugins.Libraries.Models
{
    public class TextBinding : ShapesBinding<ValueProperty, ShapesParameters>
    {
        private readonly StringProperty textFormatProperty;

        public TextBinding(ShapesParameters parameters, ValueProperty property, StringProperty stringProperty)
         : base(parameters, property)
        {
            this.textFormatProperty = stringProperty;
        }

        /// <summary>
        /// ApplyShapes reads this property's Value as the numeric format string.
        /// </summary>
        public StringProperty StringProperty => this.textFormatProperty;

        public override void ApplyShapes(List<Shape> shapes)
        {
            var format = this.StringProperty.Value;
            var property = Property;
            // Without a value property no shape is changed, neither its text nor its visibility.
            if (property == null) return;
            var text = string.Empty;
            // A plain value is formatted from its raw value. A percent value is formatted from its
            // percentage, so the format string should suit that range.
            text = !property.IsPercentValue
                ? property.Value.ToString(format)
                : property.PercentValue().ToString(format);

            // Each shape gets the same text, so all bound shapes show one value. For example, a
            // format "0.0" and a value of 3.14 give "3.1".
            foreach (Shape shape in shapes)
            {
                shape.Visible = MsoTriState.msoFalse;
                shape.TextFrame.TextRange.Text = text;
            }
        }
    }
}
