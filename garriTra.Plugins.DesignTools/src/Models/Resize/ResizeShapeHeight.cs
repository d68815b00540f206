/*
 * Gives each shape the height of Area, which is taken from the last shape in the range. Top stays
 * put, and LockAspectRatio is left as it is.
 */
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.DesignTools.Models.Resize
{
    public class ResizeShapeHeight : ResizeShapeWithShape
    {
        private readonly ResizeShapeMode mode = ResizeShapeMode.Height;

        public override ResizeShapeMode Mode
        {
            get { return mode; }
        }

        public override void Apply(Shape itemShape)
        {
            itemShape.Height = (float)Area.Height;
        }
    }
}
