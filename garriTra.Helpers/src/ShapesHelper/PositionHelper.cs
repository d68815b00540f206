/*
 * Extension methods that read and write shape bounds in slide points as WPF `Rect` values, for
 * single shapes and for shape ranges. A range's bounds are the smallest box that holds every
 * member's unrotated rectangle. Restoring a range maps each member proportionally from a source
 * box into a target box, so relative layout is kept. The percent variant turns fractional
 * coordinates into points using the slide size.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using Core = Microsoft.Office.Core;
using System.Windows;
using SEL = garriTra.Helpers.SlideHelper.SlideSizeHelper;

namespace garriTra.Helpers.ShapesHelper
{
    public static class PositionHelper
    {
        public static Rect GetRect(this Shape shape)
        {
            return new Rect(shape.Left, shape.Top, shape.Width, shape.Height);
        }

        public static Rect GetActualRect(this Shape shape)
        {
            // Passes the plain bounds together with the shape's rotation angle to `RectHelper`.
            return RectHelper.GetRectWithRotation(GetRect(shape), shape.Rotation);
        }

        public static void RestoreRect(this Shape shape, Rect target)
        {
            shape.Left = (float) target.Left;
            shape.Top = (float) target.Top;
            shape.Width = (float) target.Width;
            shape.Height = (float) target.Height;
        }

        /// <summary>
        /// `rect` holds fractions of the slide size. For example, Left 0.25 on a 960-point-wide
        /// slide becomes 240. When no size is supplied, it is read from the shape's parent.
        /// </summary>
        public static void RestoreRectByPercent(this Shape shape, Rect rect, Size? slideSize = null)
        {
            var slideRectSize = slideSize ?? SEL.GetSlideSize(shape.Parent);
            var target = new Rect(
                rect.Left*slideRectSize.Width, rect.Top*slideRectSize.Height,
                rect.Width*slideRectSize.Width, rect.Height*slideRectSize.Height);
            shape.RestoreRect(target);
        }

        public static Rect GetRect(this ShapeRange shapeRange)
        {
            var rects = shapeRange?.OfType<Shape>().Select(GetRect).ToList();

            // Both a null range and a range with no shapes give `Rect.Empty`. Rotation is ignored
            // here because `GetRect` is used, not `GetActualRect`.
            if (!(rects?.Count > 0)) return Rect.Empty;

            return new Rect(
                new Point(rects.Min(rect => rect.Left), rects.Min(rect => rect.Top)),
                new Point(rects.Max(rect => rect.Right), rects.Max(rect => rect.Bottom)));
        }

      

        public static void RestoreRect(this ShapeRange shapeRange, Rect target)
        {
            // The range's current bounding box becomes the source box.
            var rect = GetRect(shapeRange);
            shapeRange.RestoreRect(rect, target);
        }

        public static void RestoreRect(this ShapeRange shapeRange, Rect source, Rect target)
        {
            // A zero-width or zero-height source keeps a scale of 1, which avoids dividing by
            // zero. For example, a source at X 0 and 100 wide with a target at X 50 and 200 wide
            // gives a scale of 2. A member at X 20 and 10 wide then moves to X 90 and becomes 20
            // wide.
            var widthScale = source.Width.Equals(0) ? 1 : target.Width / source.Width;
            var heightScale = source.Height.Equals(0) ? 1 : target.Height / source.Height;
            foreach (var s in shapeRange.OfType<Shape>())
            {
                var itemRect = s.GetRect();
                var newRect = new Rect(
                    target.X+(itemRect.X - source.X)*widthScale,
                    target.Y+(itemRect.Y - source.Y)*heightScale,
                    itemRect.Width*widthScale, itemRect.Height*heightScale);
                s.RestoreRect(newRect);
            }
        }
    }
}
