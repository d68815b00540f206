/*
 * Chains shapes rightward from the first so their rotated bounding boxes touch, keeping each
 * shape's Top.
 */
using System.Windows;

namespace garriTra.Plugins.DesignTools.ViewModels.SorbShape
{
    public class SorbShapeLeft : SorbShapeBase
    {
        #region Overrides of SorbShapeBase

        /// <summary>
        /// Without an initializer this holds the enum default, Left.
        /// </summary>
        public override SorbShapeOrientation Orientation { get; }

        public override Point GenerateNextShapePostion(SortShape lastShape, SortShape currentShape)
        {
            // Example: last Left 10 and width 100, unrotated, give a right edge at 110. A 50 by 20
            // shape at 90° has ActualWidth 20, so x = 110 + (20 - 50)/2 = 95.
            var x = lastShape.Left + (lastShape.ActualWidth + lastShape.Width) / 2
                    + (currentShape.ActualWidth - currentShape.Width) / 2;
            return new Point(x, currentShape.Top);
        }

        #endregion
    }
}
