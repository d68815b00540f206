/*
 * Chains shapes leftward from the first so their rotated bounding boxes touch, keeping each
 * shape's Top.
 */
using System.Windows;

namespace garriTra.Plugins.DesignTools.ViewModels.SorbShape
{
    public class SorbShapeRight : SorbShapeBase
    {
        #region Overrides of SorbShapeBase

        public override Point GenerateNextShapePostion(SortShape lastShape, SortShape currentShape)
        {
            // The predecessor's visual left is its Left minus half its box growth. Placing the
            // current Left (ActualWidth + Width)/2 further left makes its rotated right edge meet
            // it.
            var x = lastShape.Left - (lastShape.ActualWidth - lastShape.Width) / 2
                - (currentShape.ActualWidth+ currentShape.Width )/ 2;
            return new Point(x, currentShape.Top);
        }

        public override SorbShapeOrientation Orientation { get; } = SorbShapeOrientation.Right;

        #endregion
    }
}
