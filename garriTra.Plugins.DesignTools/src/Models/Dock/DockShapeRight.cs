/*
 * Places each shape so that its rotated bounding box ends at the left edge of the previous shape's
 * box, keeping the shape's own Top.
 */
using System.Windows;

namespace garriTra.Plugins.DesignTools.Models.Dock
{
    /// <summary>
    /// 创建在右侧停靠的实例
    /// </summary>
    public class DockShapeRight : DockShapeBase
    {
        private readonly DockShapeOrientation orientation;

        /// <summary>
        /// 创建在右侧停靠的实例
        /// </summary>
        public DockShapeRight()
        {
            orientation = DockShapeOrientation.Right;
        }

        /// <summary>
        /// 获取在右侧停靠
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
            // The first term is the previous box's visible left edge; the second term steps back
            // so that the current box's right edge lands there. Example: both shapes unrotated,
            // last Left 100, current Width 30, giving 70.
            double newLeft = lastShape.Left - (lastShape.ActualWidth - lastShape.Width) / 2 - (currentShape.ActualWidth + currentShape.Width) / 2;
            
            return new Point(newLeft, currentShape.Top);
        }

    }
}
