/*
 * Moves each shape's bottom edge to the bottom of Area while keeping its top.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.DesignTools.Models.Resize
{
    public class ResizeShapeBottom : ResizeShapeWithShapes
    {
        private readonly ResizeShapeMode mode = ResizeShapeMode.Bottom;

        public override ResizeShapeMode Mode
        {
            get { return mode; }
        }

        public override void Apply(Shape itemShape)
        {
            itemShape.LockAspectRatio = MsoTriState.msoFalse;
            // Example: Area top 100 and height 200 put the bottom at 300. A shape with top 150
            // gets height 150.
            itemShape.Height = (float)(Area.Height - (itemShape.Top - Area.Top));
        }
    }
}
