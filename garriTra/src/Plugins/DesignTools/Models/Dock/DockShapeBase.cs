/*
 * Lines up the shapes of a range one after another, each placed by a subclass rule relative to the
 * shape before it.
 */
using System.Linq;
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Dock
{
    public abstract class DockShapeBase
    {
        public abstract DockShapeOrientation Orientation { get; }

        public abstract Point GenerateNextShapePosition(DockShape lastShape, DockShape currentShape);


        public void Apply(ShapeRange shapeRange)
        {
            var shapes = shapeRange.OfType<Shape>().Select(shapee => new DockShape(shapee)).ToList();

            // Starting at 1 leaves the first shape as the fixed anchor; each later shape is placed
            // from its predecessor's already updated position, so placement chains through the
            // range.
            for (int i = 1; i < shapes.Count; i++)
            {
                var currentShape = shapes[i];
                var previousShape = shapes[i - 1];
                var nextShapePosition = GenerateNextShapePosition(previousShape, currentShape);
                currentShape.Shape.Left = (float)nextShapePosition.X;
                currentShape.Shape.Top = (float)nextShapePosition.Y;
            }
        }
    }
}
