using System.Windows;

namespace garriTra.Plugins.DesignTools.Models.Dock
{
    public class DockShapeBottom : DockShapeBase
    {
        private readonly DockShapeOrientation _orintation;

        public override DockShapeOrientation Orientation => _orintation;

        public override Point GenerateNextShapePosition(DockShape lastShape, DockShape currentShape)
        {
            // Stacks the current shape above the previous one, working from adjusted centre values
            // and shifting each height by its DockAdjustSpace.
            double newTop = lastShape.AdjustedTop - (lastShape.Height - lastShape.DockAdjustSpace) / 2 -
                            (currentShape.Height + currentShape.DockAdjustSpace) / 2;
            // Only the vertical coordinate changes; the shape keeps its current adjusted left.
            return new Point(currentShape.AdjustedLeft, newTop);
        }

        public DockShapeBottom()
        {
            _orintation = DockShapeOrientation.Bottom;
        }
    }
}
