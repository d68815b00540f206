/*
 * Stacks each shape directly above the previous one so their rotated bounding boxes touch, keeping
 * each shape's Left.
 */
using System.Windows;

namespace garriTra.Plugins.DesignTools.ViewModels.SorbShape
{
    public class SorbShapeBottom : SorbShapeBase
    {
        #region Overrides of SorbShapeBase

        public override Point GenerateNextShapePostion(SortShape lastShape, SortShape currentShape)
        {
            // The predecessor's visual top is its Top minus half its box growth. Setting the
            // current Top (ActualHeight + Height)/2 above that makes its rotated bottom edge meet
            // it.
            var y = lastShape.Top - (lastShape.ActualHeight - lastShape.Height) / 2
                - (currentShape.ActualHeight + currentShape.Height) / 2;
            return new Point(currentShape.Left, y);
        }

        public override SorbShapeOrientation Orientation { get; } = SorbShapeOrientation.Bottom;

        #endregion
    }
}
