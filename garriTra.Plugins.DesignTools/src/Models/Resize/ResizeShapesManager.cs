/*
 * Runs the resize strategy that matches the mode. It first sets that strategy's Area from the
 * range, then calls Apply on every shape, including any shape that served as the reference.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Resize
{
    public class ResizeShapesManager
    {
        private readonly List<ResizeShapeBase> _shapeItems = new List<ResizeShapeBase>
        {
            new ResizeShapeHeight(),
            new ResizeShapeWidth(),
            new ResizeShapeSize(),
            new ResizeShapeLeft(),
            new ResizeShapeTop(),
            new ResizeShapeRight(),
            new ResizeShapeBottom(),
        };

        public void Apply(ShapeRange shapeRange, ResizeShapeMode mode)
        {
            var shapeItem = _shapeItems.FirstOrDefault(item => item.Mode == mode);
            if (shapeItem == null) return;

            var shapes = shapeRange.OfType<Shape>().ToList();
            // Area is computed once, before any shape changes; computing it during the loop would
            // let already-resized shapes move the reference.
            shapeItem.SetRect(shapeRange);

            foreach (var itemShape in shapes)
            {
                shapeItem.Apply(itemShape);
            }
        }
    }
}
