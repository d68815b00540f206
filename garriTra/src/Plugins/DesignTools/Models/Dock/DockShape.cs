/*
 * Wraps a PowerPoint shape and works out the width and height of the box that holds the shape once
 * it is rotated. The constructor copies the shape's width, height and rotation once and passes
 * them to SetShapeInfo, which stores them and computes ActualWidth and ActualHeight from them.
 * Left and Top are read from the wrapped shape each time they are asked for, so they follow later
 * moves. The copied sizes are not refreshed if the shape changes. Setting Width, Height or
 * Rotation later does not recompute the actual sizes.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Dock
{
    /// <summary>
    /// 停靠形状
    /// </summary>
    public class DockShape
    {
        #region Properties

        private Shape _shape;

        /// <summary>
        /// 形状
        /// </summary>
        public Microsoft.Office.Interop.PowerPoint.Shape Shape
        {
            get
            {
                return this._shape;
            }
            set
            {
                this._shape = value;
            }
        }

        /// <summary>
        /// 形状距离左侧像素
        /// </summary>
        public double Left
        {
            // This reads straight from the wrapped shape, so it needs Shape to be non-null. The
            // constructor sets it.
            get => (double)this.Shape.Left;
        }

        /// <summary>
        /// 形状距离顶部像素
        /// </summary>
        public double Top
        {
            get => (double)this.Shape.Top;
        }

        private double _width;
        /// <summary>
        /// 宽度像素
        /// </summary>
        public double Width
        {
            get
            {
                return this._width;
            }
            set
            {
                this._width = value;
            }
        }

        private double _height;
        /// <summary>
        /// 高度像素
        /// </summary>
        public double Height
        {
            get
            {
                return this._height;
            }
            set
            {
                this._height = value;
            }
        }

        private double _rotation;
        /// <summary>
        /// 旋转角度
        /// </summary>
        public double Rotation
        {
            get
            {
                return this._rotation;
            }
            set
            {
                this._rotation = value;
            }
        }

        private double _actualWidth;
        /// <summary>
        /// 形状实际宽度像素
        /// </summary>
        public double ActualWidth
        {
            get
            {
                return this._actualWidth;
            }
            set
            {
                this._actualWidth = value;
            }
        }

        private double _actualHeight;
        /// <summary>
        /// 形状实际高度像素
        /// </summary>
        public double ActualHeight
        {
            get
            {
                return this._actualHeight;
            }
            set
            {
                this._actualHeight = value;
            }
        }



        #endregion

        #region Constructor

        /// <summary>
        /// 停靠形状构造参数
        /// </summary>
        /// <param name="shape"></param>
        public DockShape(Shape shape)
        {
            this.Shape = shape;
            // The interop shape gives float sizes and a rotation in degrees, which match
            // SetShapeInfo's float parameters.
            var width = shape.Width;
            var height = shape.Height;
            var angle = shape.Rotation;
            this.SetShapeInfo(width, height, angle);
        }

        #endregion

        #region Method
        private void SetShapeInfo(float width, float height, float angle)
        {
            this.Width = width;
            this.Height = height;
            this.Rotation = angle;
            // Converts degrees to radians. The division angle / 180f is done in float before it is
            // multiplied by the double PI.
            var cos = Math.Cos(angle / 180f * Math.PI);
            var sin = Math.Sin(angle / 180f * Math.PI);
            // Cosine and sine are made positive so the box formula works in every quadrant. For
            // example, a rotation of 120 gives a cosine of -0.5, which becomes 0.5.
            if (cos < 0)
            {
                cos = -cos;
            }

            if (sin < 0)
            {
                sin = -sin;
            }

            // Example: width 100, height 50, rotation 30 give cos ≈ 0.866 and sin 0.5. ActualWidth
            // = 25 + 86.6 = 111.6 and ActualHeight = 43.3 + 50 = 93.3. At 90 degrees the width and
            // height swap.
            this.ActualWidth = height * sin + width * cos;
            this.ActualHeight = height * cos + width * sin;
        }
        #endregion
    }
}
