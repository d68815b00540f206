/*
 * Shows only the first shape of the bound list and hides the rest, through a binding that pairs
 * shapes parameters with an icon property.
 */
using garriTra.Plugins.Libraries.Models;
using Microsoft.Office.Interop.PowerPoint;
using System.Collections.Generic;
using System.Linq;
using MsoTriState = Microsoft.Office.Core.MsoTriState;

namespace garriTra.Plugins.Libraries.Models
{
    public class IconBinding : ShapesBinding<IconProperty, ShapesParameters>
    {
        public IconBinding(ShapesParameters parameters, IconProperty property)
            : base(parameters, property)
        {
        }

        public override void ApplyShapes(List<Shape> shapes)
        {
            var firstShape = shapes.FirstOrDefault();

            // Every shape is hidden first, so that with several shapes only the first ends
            // visible; an empty list gives a null first shape and nothing is shown.
            foreach (Shape shape in shapes)
            {
                shape.Visible = MsoTriState.msoFalse;
            }

            if (firstShape != null)
            {
                firstShape.Visible = MsoTriState.msoTrue;
            }
        }
    }
}
