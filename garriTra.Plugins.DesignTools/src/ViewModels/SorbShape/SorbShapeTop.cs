/*
 * Stacks each shape directly below the previous one so their rotated bounding boxes touch, keeping
 * each shape's Left.
 */
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.ViewModels.SorbShape
{
    public class SorbShapeTop : SorbShapeBase
    {
        #region Overrides of SorbShapeBase

        public override Point GenerateNextShapePostion(SortShape lastShape, SortShape currentShape)
        {
            // Example: last Top 0 and height 40, unrotated, give a bottom at 40. A 100 by 20 shape
            // at 90° has ActualHeight 100, so y = 40 + (100 - 20)/2 = 80. Its rotated top, 80 + 10
            // - 50, is then 40.
            var y = lastShape.Top + (lastShape.ActualHeight + lastShape.Height) / 2
                + (currentShape.ActualHeight - currentShape.Height )/2;
            return new Point(currentShape.Left, y);
        }

        public override SorbShapeOrientation Orientation { get; } = SorbShapeOrientation.Top;
        #endregion
    }
}
