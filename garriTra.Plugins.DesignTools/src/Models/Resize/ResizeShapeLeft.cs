/*
 * Moves each shape's left edge to Area's left while keeping its right edge fixed.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.DesignTools.Models.Resize
{
    public class ResizeShapeLeft : ResizeShapeWithShapes
    {
        private readonly ResizeShapeMode mode = ResizeShapeMode.Left;

        public override ResizeShapeMode Mode
        {
            get { return mode; }
        }

        public override void Apply(Shape itemShape)
        {
            itemShape.LockAspectRatio = MsoTriState.msoFalse;
            // Width must be set before Left because it reads the old Left. Example: Area.Left 50,
            // shape left 80 and width 100 give width 130 and left 50, with the right edge still at
            // 180.
            itemShape.Width = (float)(itemShape.Width + itemShape.Left - Area.Left);
            itemShape.Left = (float)Area.Left;
        }
    }
}
