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
            // left-docking formula, with DockAdjustSpace signs flipped.
            double newLeft = lastShape.AdjustedLeft - (lastShape.Width - lastShape.DockAdjustSpace) / 2 -
                             (currentShape.Width + currentShape.DockAdjustSpace) / 2;
            // Only the horizontal coordinate changes; the shape keeps its current adjusted top.
            return new Point(newLeft, currentShape.AdjustedTop);
        }

        public DockShapeRight()
        {
            _orintation = DockShapeOrientation.Right;
        }
    }
}
