using System.Windows;

namespace garriTra.Plugins.DesignTools.Models.Dock
{
    public class DockShapeLeft : DockShapeBase
    {
        private readonly DockShapeOrientation _orintation;

        public override DockShapeOrientation Orientation => _orintation;

        public override Point GenerateNextShapePosition(DockShape lastShape, DockShape currentShape)
        {
            // Puts the current shape's rotated bounding left at the previous shape's bounding right.
            double newLeft = lastShape.Left + (lastShape.ActualWidth + lastShape.Width) / 2 +
                             (currentShape.ActualWidth - currentShape.Width) / 2;
            // Only the horizontal coordinate changes; the shape keeps its current top.
            return new Point(newLeft, currentShape.Top);
        }

        public DockShapeLeft()
        {
            _orintation = DockShapeOrientation.Left;
        }
    }
}
