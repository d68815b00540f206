using System.Windows;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Dock
{
    public class DockShapeRight : DockShapeBase
    {
        private readonly DockShapeOrientation _orintation;

        public override DockShapeOrientation Orientation => _orintation;

        public override Point GenerateNextShapePosition(DockShape lastShape, DockShape currentShape)
        {
            // Places the current shape to the left of the previous one, the mirror of the
            // left-docking formula on the rotated bounding boxes.
            double newLeft = lastShape.Left - (lastShape.ActualWidth - lastShape.Width) / 2 -
                             (currentShape.ActualWidth + currentShape.Width) / 2;
            // Only the horizontal coordinate changes; the shape keeps its current top.
            return new Point(newLeft, currentShape.Top);
        }

        public DockShapeRight()
        {
            _orintation = DockShapeOrientation.Right;
        }
    }
}
