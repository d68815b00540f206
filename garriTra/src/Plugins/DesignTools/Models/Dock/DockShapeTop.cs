using System.Windows;

namespace garriTra.Plugins.DesignTools.Models.Dock
{
    public class DockShapeTop : DockShapeBase
    {
        private readonly DockShapeOrientation _orintation;

        public override DockShapeOrientation Orientation => _orintation;

        public override Point GenerateNextShapePosition(DockShape lastShape, DockShape currentShape)
        {
            // Stacks the current shape's rotated bounding top on the previous shape's bounding bottom.
            double newTop = lastShape.Top + (lastShape.ActualHeight + lastShape.Height) / 2 +
                            (currentShape.ActualHeight - currentShape.Height) / 2;
            // Only the vertical coordinate changes; the shape keeps its current left.
            return new Point(currentShape.Left, newTop);
        }

        public DockShapeTop()
        {
            _orintation = DockShapeOrientation.Top;
        }

    }
}
