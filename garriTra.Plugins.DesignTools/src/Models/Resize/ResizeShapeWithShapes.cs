/*
 * The reference Area is the rectangle PositionHelper computes for the whole range, which the edge
 * strategies use.
 */
using garriTra.Helpers.ShapesHelper;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Resize
{
    public abstract class ResizeShapeWithShapes : ResizeShapeBase
    {
        public override void SetRect(ShapeRange shapeRange)
        {
            Area = PositionHelper.GetRect(shapeRange);
        }
    }
}
