/*
 * Picks the docking rule registered for the requested orientation and applies it to a shape range;
 * a null range or an orientation with no rule does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Dock
{

    public class DockShapesManager
    {
        private readonly List<DockShapeBase> _shapesPositions;
        
        public void Apply(ShapeRange shapeRange, DockShapeOrientation orientation)
        {
            if (shapeRange == null)
            {
                return;
            }

            // FirstOrDefault returns the first rule whose orientation matches; the constructor
            // registers one rule each for top, bottom, left and right.
            var originPositionObj = _shapesPositions.FirstOrDefault(shapeOrientation => shapeOrientation.Orientation == orientation);
            if (originPositionObj == null)
            {
                return;
            }

            originPositionObj.Apply(shapeRange);
        }

        public DockShapesManager()
        {
            _shapesPositions = new List<DockShapeBase>{new DockShapeTop(), new DockShapeBottom(), new DockShapeLeft(), new DockShapeRight()};
        }
    }
}
