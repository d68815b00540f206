/*
 * Places each shape so that its rotated bounding box sits directly above the previous shape's box,
 * keeping the shape's own Left.
 */
using System.Windows;

namespace garriTra.Plugins.DesignTools.Models.Dock
{
    /// <summary>
    /// 创建在底部停靠的实例
    /// </summary>
    public class DockShapeBottom : DockShapeBase
    {
        private readonly DockShapeOrientation orientation;

        /// <summary>
        /// 创建在底部停靠的实例
        /// </summary>
        public DockShapeBottom()
        {
            orientation = DockShapeOrientation.Bottom;
        }

        /// <summary>
        /// 获取在底部停靠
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
            // Example: the last shape has Top 100 and Height 20 and is unrotated; the current
            // shape is unrotated with Height 30. The result is 100 − 0 − 30 = 70.
            double newTop = lastShape.Top - (lastShape.ActualHeight - lastShape.Height) / 2 - (currentShape.ActualHeight + currentShape.Height) / 2;

            return new Point(currentShape.Left, newTop);
        }
    }
}
