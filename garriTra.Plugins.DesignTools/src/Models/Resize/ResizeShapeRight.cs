/*
 * Stretches each shape's right edge to the right of Area while keeping its left.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.DesignTools.Models.Resize
{
    public class ResizeShapeRight : ResizeShapeWithShapes
    {
        private readonly ResizeShapeMode mode = ResizeShapeMode.Right;

        public override ResizeShapeMode Mode
        {
            get { return mode; }
        }

        public override void Apply(Shape itemShape)
        {
            itemShape.LockAspectRatio = MsoTriState.msoFalse;
            // Example: Area left 0 and width 300. A shape at left 100 gets width 200, so it ends
            // at 300.
            itemShape.Width = (float)(Area.Width - (itemShape.Left - Area.Left));
        }
    }
}
