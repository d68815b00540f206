/*
 * Copies Area's width and height, taken from the last shape in the range, to every shape.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.DesignTools.Models.Resize
{
    public class ResizeShapeSize : ResizeShapeWithShape
    {
        private readonly ResizeShapeMode mode = ResizeShapeMode.Size;

        public override ResizeShapeMode Mode
        {
            get { return mode; }
        }

        public override void Apply(Shape itemShape)
        {
            // The aspect lock is cleared first, so setting Width does not rescale the height
            // before Height is set.
            itemShape.LockAspectRatio = MsoTriState.msoFalse;
            itemShape.Width = (float)Area.Width;
            itemShape.Height = (float)Area.Height;
        }
    }
}
