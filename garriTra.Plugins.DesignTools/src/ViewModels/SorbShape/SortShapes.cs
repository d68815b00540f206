/*
 * Passes a layout request to the strategy whose Orientation matches, and does nothing for a null
 * range.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.PowerPoint;
using System.Linq;

namespace garriTra.Plugins.DesignTools.ViewModels.SorbShape
{
    public class SortShapes
    {
        /// <summary>
        /// One strategy per orientation, searched in list order. If none matched, FirstOrDefault
        /// would return null and ?. would skip sorting.
        /// </summary>
        private readonly List<SorbShapeBase> _sorbShapes = new List<SorbShapeBase>
        {
            new SorbShapeTop(),
            new SorbShapeBottom(),
            new SorbShapeLeft(),
            new SorbShapeRight(),
        };

        public void SortShape(ShapeRange shapeRange, SorbShapeOrientation orientation)
        {
            if (shapeRange != null)
            {
                _sorbShapes.FirstOrDefault(shapeOrientation =>
                        shapeOrientation.Orientation == orientation)?.SortShape(shapeRange);
            }
        }
    }
}
