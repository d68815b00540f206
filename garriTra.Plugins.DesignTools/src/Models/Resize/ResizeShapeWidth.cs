/*
 * Gives each shape the width of Area, taken from the last shape in the range, and leaves Left and
 * the aspect lock as they are.
 */
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.DesignTools.Models.Resize
{
    public class ResizeShapeWidth : ResizeShapeWithShape
    {
        private readonly ResizeShapeMode mode = ResizeShapeMode.Width;

        public override ResizeShapeMode Mode
        {
            get { return mode; }
        }

        public override void Apply(Shape itemShape)
        {
            itemShape.Width = (float)Area.Width;
        }
    }
}
