using System.Windows;

namespace garriTra.Plugins.DesignTools.Models.Dock
{
    public class DockShapeBottom : DockShapeBase
    {
        private readonly DockShapeOrientation _orintation;

        public override DockShapeOrientation Orientation => _orintation;

        public override Point GenerateNextShapePosition(DockShape lastShape, DockShape currentShape)
        {
            // Stacks the current shape above the previous one on the rotated bounding boxes.
            double newTop = lastShape.Top - (lastShape.ActualHeight - lastShape.Height) / 2 -
                            (currentShape.ActualHeight + currentShape.Height) / 2;
            // Only the vertical coordinate changes; the shape keeps its current left.
            return new Point(currentShape.Left, newTop);
        }

        public DockShapeBottom()
        {
            _orintation = DockShapeOrientation.Bottom;
        }
    }
}
