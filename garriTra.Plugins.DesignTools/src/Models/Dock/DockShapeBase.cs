/*
 * Positions a set of PowerPoint shapes in a chain: each shape after the first is moved relative to
 * the one before it. Subclasses supply the direction through GenerateNextShapePosition.
 */
using System.Linq;
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.DesignTools.Models.Dock
{
    /// <summary>
    /// 停靠的基类
    /// </summary>
    public abstract class DockShapeBase
    {
        /// <summary>
        /// 获取停靠方向
        /// </summary>
        public abstract DockShapeOrientation Orientation { get; }

        /// <summary>
        /// 生成下一个对象的停靠位置
        /// </summary>
        /// <param name="lastShape"></param>
        /// <param name="currentShape"></param>
        /// <returns></returns>
        public abstract Point GenerateNextShapePosition(DockShape lastShape, DockShape currentShape);

        /// <summary>
        /// 应用停靠
        /// </summary>
        /// <param name="shapeRange">要应用停靠的形状集合</param>
        public void Apply(ShapeRange shapeRange)
        {
            // The order of the list is the order the ShapeRange enumerates. No sorting happens
            // here.
            var sortedShapes = shapeRange.OfType<Shape>().Select(shape => new DockShape(shape)).ToList();

            // Starting at 1 leaves the first shape where it is. An empty range or a single shape
            // moves nothing.
            for (int i = 1; i < sortedShapes.Count; i++)
            {
                DockShape currentShape = sortedShapes[i];
                DockShape lastShape = sortedShapes[i - 1];

                // lastShape.Left and Top read the live Shape, so they already hold the position
                // set in the previous iteration. This chains the placement.
                var nextPosition = GenerateNextShapePosition(lastShape, currentShape);

                currentShape.Shape.Left = (float)nextPosition.X;
                currentShape.Shape.Top = (float)nextPosition.Y;
            }
        }
    }
}
