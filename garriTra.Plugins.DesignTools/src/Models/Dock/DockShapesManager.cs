/*
 * Picks the first dock strategy in its list whose Orientation equals the requested one and applies
 * it to the range. A null range or an orientation with no matching strategy does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Dock
{
    public class DockShapesManager
    {
        private readonly List<DockShapeBase> _shapeOrientations = new List<DockShapeBase>
        {
            new DockShapeTop(),
            new DockShapeBottom(),
            new DockShapeLeft(),
            new DockShapeRight(),
        };

        public void Apply(ShapeRange shapeRange, DockShapeOrientation orientation)
        {
            if (shapeRange == null) return;

            var shapeOrientation = _shapeOrientations.FirstOrDefault(item => item.Orientation == orientation);
            shapeOrientation?.Apply(shapeRange);
        }
    }
}
