/*
 * Selects every listed shape in PowerPoint: the first selection replaces whatever was selected,
 * then each shape, the first included again, is added to it; an empty list selects nothing and
 * keeps the old selection.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.SmartDiagram.Shared;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.Libraries.Models.SmartDiagram
{
    public class IconBinding : ShapesBinding<IIconProperty, IShapesParameters>, IIconBinding
    {
        public IconBinding(ShapesParameters parameters, IconProperty property) : base(parameters, property)
        {
        }

        public override void ApplyShapes(List<Shape> shapes)
        {
            shapes.FirstOrDefault()?.Select(MsoTriState.msoTrue);
            foreach (var shape in shapes)
            {
                shape.Select(MsoTriState.msoFalse);
            }
        }
    }
}
