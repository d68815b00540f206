/*
 * Places each shape so that its rotated bounding box starts at the bottom edge of the previous
 * shape's box, keeping the shape's own Left.
 */
using System.Windows;

namespace garriTra.Plugins.DesignTools.Models.Dock
{
    /// <summary>
    /// 创建在顶部停靠的实例
    /// </summary>
    public class DockShapeTop : DockShapeBase
    {
        private readonly DockShapeOrientation orientation;

        /// <summary>
        /// 创建在顶部停靠的实例
        /// </summary>
        public DockShapeTop()
        {
            orientation = DockShapeOrientation.Top;
        }

        /// <summary>
        /// 获取在顶部停靠
        /// </summary>
        public override DockShapeOrientation Orientation => orientation;

        /// <summary>
        /// 生成下一个对象的停靠位置
        /// </summary>
        /// <param name="lastShape"></param>
        /// <param name="currentShape"></param>
        /// <returns></returns>
        public override Point GenerateNextShapePosition(DockShape lastShape, DockShape currentShape)
        {
            // Top and Height describe the unrotated frame, which shares its centre with the
            // rotated box, so half-differences convert between them. Example: last Top 10 and
            // Height 20, unrotated, gives 30 for an unrotated current shape.
            double newTop = lastShape.Top + (lastShape.ActualHeight + lastShape.Height) / 2 + (currentShape.ActualHeight - currentShape.Height) / 2;

            return new Point(currentShape.Left, newTop);
        }

    }
}
