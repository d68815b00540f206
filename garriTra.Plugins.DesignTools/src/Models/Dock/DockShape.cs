/*
 * Snapshots a PowerPoint shape's width, height and rotation and derives the size of the
 * axis-aligned box that the rotated shape covers. The docking classes use these sizes to line
 * shapes up by their visible edges. Left and Top are read live from the wrapped Shape rather than
 * copied, so they reflect any move made after construction.
 */
using System;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.DesignTools.Models.Dock
{
    /// <summary>
    /// 停靠对象定义类型，主要包含对象、几何数据信息
    /// </summary>
    public class DockShape
    {
        private Shape shape;
        private double width;
        private double height;
        private double rotation;
        private double actualWidth;
        private double actualHeight;

        /// <summary>
        /// This constructor only computes from the three numbers and leaves Shape unset, so Left
        /// and Top would fail until Shape is assigned.
        /// </summary>
        internal DockShape(float width, float height, float rotation)
        {
            this.Width = width;
            this.Height = height;
            this.Rotation = rotation;

            // Rotation is in degrees. Taking absolute values of sin and cos keeps the box positive
            // for any angle, for example 135° or negative angles.
            double skinewRadians = Math.Sin(rotation / 180 * Math.PI);
            double cosRadians = Math.Cos(rotation / 180 * Math.PI);
            if (skinewRadians < 0) skinewRadians = -skinewRadians;
            if (cosRadians < 0) cosRadians = -cosRadians;

            // Example: width 40, height 20 and rotation 90 give ActualWidth 20 and ActualHeight
            // 40. At 45° both are (20+40)·0.707 ≈ 42.4.
            ActualWidth = height * skinewRadians + width * cosRadians;
            ActualHeight = height * cosRadians + width * skinewRadians;
        }

        /// <summary>
        /// 创建 <see cref="DockShape"/> 类型的实例
        /// </summary>
        /// <param name="shape"></param>
        public DockShape(Shape shape) : this(shape.Width, shape.Height, shape.Rotation)
        {
            this.Shape = shape;
        }

        /// <summary>
        /// 对象
        /// </summary>
        public Shape Shape
        {
            get => shape;
            set => shape = value;
        }

        public double Left => Shape.Left;

        public double Top => Shape.Top;

        public double Width
        {
            get => width;
            set => width = value;
        }

        public double Height
        {
            get => height;
            set => height = value;
        }

        public double Rotation
        {
            get => rotation;
            set => rotation = value;
        }

        /// <summary>
        /// 旋转变换后的对象宽度
        /// </summary>
        public double ActualWidth
        {
            get => actualWidth;
            set => actualWidth = value;
        }

        /// <summary>
        /// 旋转变换后的对象高度
        /// </summary>
        public double ActualHeight
        {
            get => actualHeight;
            set => actualHeight = value;
        }

    }
}
