/*
 * Moves each shape's top edge to Area's top while keeping its bottom edge fixed.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.DesignTools.Models.Resize
{
    public class ResizeShapeTop : ResizeShapeWithShapes
    {
        private readonly ResizeShapeMode mode = ResizeShapeMode.Top;

        public override ResizeShapeMode Mode
        {
            get { return mode; }
        }

        public override void Apply(Shape itemShape)
        {
            itemShape.LockAspectRatio = MsoTriState.msoFalse;
            // Height must be set before Top because it reads the old Top. Example: Area.Top 40,
            // shape top 100 and height 60 give height 120 and top 40, with the bottom still at
            // 160.
            itemShape.Height = (float)(itemShape.Height + itemShape.Top - Area.Top);
            itemShape.Top = (float)Area.Top;
        }
    }
}
