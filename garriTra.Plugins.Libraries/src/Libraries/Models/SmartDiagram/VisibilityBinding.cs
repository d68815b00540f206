/*
 * Shows or hides every listed shape according to one boolean property, converting true and false
 * to the Office tri-state values that the Visible property takes.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.SmartDiagram.Shared;
using Microsoft.Office.Core;

namespace garriTra.Plugins.Libraries.Models.SmartDiagram
{
    public class VisibilityBinding : ShapesBinding<IBooleanProperty, IShapesParameters>, IVisibilityBinding
    {
        public VisibilityBinding(ShapesParameters parameters, BooleanProperty property) : base(parameters, property)
        {
        }

        public override void ApplyShapes(List<Shape> shapes)
        {
            var visibile = this.Property.Value ? MsoTriState.msoTrue : MsoTriState.msoFalse;

            // An empty list changes nothing.
            foreach (var shape in shapes)
            {
                shape.Visible = visibile;
            }
        }
    }
}
