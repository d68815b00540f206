/*
 * The reference Area is the rectangle of the last shape in the range. Height, Width and Size use
 * this as the target that the other shapes match.
 */
using System.Linq;
using System.Windows;
using garriTra.Helpers.ShapesHelper;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Resize
{
    public abstract class ResizeShapeWithShape : ResizeShapeBase
    {
        public override void SetRect(ShapeRange shapeRange)
        {
            var shape = shapeRange.OfType<Shape>().ToList().Last();
            Area = PositionHelper.GetRect(shape);
        }
    }
}
