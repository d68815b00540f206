using System.Windows;

namespace garriTra.Plugins.DesignTools.Models.Dock
{
    public class DockShapeLeft : DockShapeBase
    {
        private readonly DockShapeOrientation _orintation;

        public override DockShapeOrientation Orientation => _orintation;

        public override Point GenerateNextShapePosition(DockShape lastShape, DockShape currentShape)
        {
            // Places the current shape to the right of the previous one, working from adjusted
            // centres and shifting each width by its DockAdjustSpace.
            double newLeft = lastShape.AdjustedLeft + (lastShape.Width + lastShape.DockAdjustSpace) / 2 +
                             (currentShape.Width - currentShape.DockAdjustSpace) / 2;
            // Only the horizontal coordinate changes; the shape keeps its current adjusted top.
            return new Point(newLeft, currentShape.AdjustedTop);
        }

        public DockShapeLeft()
        {
            _orintation = DockShapeOrientation.Left;
        }
    }
}
