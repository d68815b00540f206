/*
 * Shows or hides each bound shape according to a boolean property, so all of them share one
 * visibility state.
 */
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using MsoTriState = Microsoft.Office.Core.MsoTriState;

namespace garriTra.Plugins.Libraries.Models
{
    public class VisibilityBinding : ShapesBinding<BooleanProperty, ShapesParameters>
    {
        public VisibilityBinding(ShapesParameters parameters, BooleanProperty property) 
            : base(parameters, property)
        {
        }

        public override void ApplyShapes(List<Shape> shapes)
        {
            // With no property the shapes keep whatever visibility they already had.
            if (Property == null) return;
            var visible = Property.Value ? MsoTriState.msoTrue : MsoTriState.msoFalse;
            foreach (Shape shape in shapes)
            {
                shape.Visible = visible;
            }
        }
    }
}
