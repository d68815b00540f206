/*
 * Extension methods that read and set PowerPoint shape positions as WPF Rect values, for single
 * shapes and for whole ranges. Reading takes the stored unrotated frame, and RestoreRect writes
 * one back field by field. The percent variant first scales fractions by the slide size, and the
 * range variants scale every shape's offset and size from a source box into a target box.
 */
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using System.Windows;

namespace garriTra.Helpers.ShapesHelper
{
    public static class PositionHelper
    {
        /// <summary>
        /// 获取形状的当前【未经旋转修正】的矩形位置
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        public static Rect GetRect(this Shape shape)
        {
            // Left, Top, Width and Height are read as stored, so a rotated shape's frame is not
            // its visible outline.
            return new Rect(shape.Left, shape.Top, shape.Width, shape.Height);
        }

        /// <summary>
        /// 获取形状的实际呈现的矩形位置
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        public static Rect GetActualRect(this Shape shape) //如果没有旋转，则得到的就是当前位置的矩形，如果存在旋转，则相当于绕形状中点旋转回原始角度时占据的矩形位置
        {
            // RectHelper uses absolute sine and cosine, so negating the angle does not change the
            // result: a 100x50 shape at 90 degrees yields about a 50x100 box around the same
            // center.
            return shape.GetRect().GetRectWithRotation(-shape.Rotation);
        }

        /// <summary>
        /// 将形状重置为指定的矩形，需要传入【未经旋转修正】的矩形位置，否则重置将会失效
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="target"></param>
        public static void RestoreRect(this Shape shape, Rect target)
        {
            // Each double is narrowed to float, because the shape properties are float.
            shape.Left = (float)target.Left;
            shape.Top = (float)target.Top;
            shape.Width = (float)target.Width;
            shape.Height = (float)target.Height;
        }


        /// <summary>
        /// 将形状重置为指定的矩形（会相对于幻灯片尺寸进行比例缩放），对于顺序不一致4个值仍然需要按LTWH的顺序进行传入
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="rect"></param>
        /// <param name="slideSize"></param>
        public static void RestoreRectByPercent(this Shape shape, Rect rect, Size? slideSize = null)
        {
            // When no size is given, the active presentation's slide width and height are used.
            var fullSlideSize = slideSize ?? new Size(shape.Application.ActivePresentation.PageSetup.SlideWidth,
                    shape.Application.ActivePresentation.PageSetup.SlideHeight);
            // Each value is a fraction of the slide, for example Left 0.5 on a 960-wide slide
            // becomes 480.
            var target = new Rect(
                rect.Left * fullSlideSize.Width,
                rect.Top * fullSlideSize.Height,
                rect.Width * fullSlideSize.Width,
                rect.Height * fullSlideSize.Height);
            shape.RestoreRect(target);
        }

        /// <summary>
        /// 获取多个形状的包围盒矩形
        /// </summary>
        /// <param name="shapeRange"></param>
        /// <returns></returns>
        public static Rect GetRect(this ShapeRange shapeRange)
        {
            // A null range gives a null list, and both a null list and an empty list fall through
            // to Rect.Empty.
            var rectList = shapeRange?.OfType<Shape>()
                .Select(GetRect)
                .ToList();
            if (rectList?.Count > 0)
            {
                // The box spans the smallest Left and Top to the largest Right and Bottom of the
                // unrotated frames.
                return new Rect(
                    new Point(rectList.Min(rect => rect.Left), rectList.Min(rect => rect.Top)),
                    new Point(rectList.Max(rect => rect.Right), rectList.Max(rect => rect.Bottom)));
            }
            return Rect.Empty;
        }

        /// <summary>
        /// 将多个形状作为整体，重置它的位置为指定矩形
        /// </summary>
        /// <param name="shapeRange"></param>
        /// <param name="target"></param>
        public static void RestoreRect(this ShapeRange shapeRange, Rect target)
        {
            // The range's current bounding box becomes the source, so the group is moved and
            // scaled as a whole.
            var rect = shapeRange.GetRect();
            shapeRange.RestoreRect(rect, target);
        }

        /// <summary>
        /// 将多个形状作为整体，从原矩形按比例重置到指定矩形
        /// </summary>
        /// <param name="shapeRange"></param>
        /// <param name="source"></param>
        /// <param name="target"></param>
        public static void RestoreRect(this ShapeRange shapeRange, Rect source,Rect target)
        {
			// A zero source width or height leaves that axis at ratio 1, which avoids dividing by
			// zero.
			var widthRatio = source.Width == 0 ? 1 : target.Width / source.Width;
            var heightRatio = source.Height == 0 ? 1 : target.Height / source.Height;
            foreach (var shape in shapeRange.OfType<Shape>())
            {
                var shapeRect = shape.GetRect();
                // Offsets from the source's corner are scaled. Source (0,0,100,100) and target
                // (10,10,200,50) map a shape at (50,20,20,20) to (110,20,40,10).
                var newRect = new Rect(
                    target.Left + (shapeRect.Left - source.Left) * widthRatio,
                    target.Top + (shapeRect.Top - source.Top) * heightRatio,
                    shapeRect.Width * widthRatio,
                    shapeRect.Height * heightRatio);
                shape.RestoreRect(newRect);
            }
        }
    }
}
