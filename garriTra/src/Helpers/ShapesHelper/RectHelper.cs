/*
 * Plain Rect geometry for shape placement: a rectangle's center, and the axis-aligned box a
 * rectangle covers when turned about its center.
 */
using System;
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.ShapesHelper
{
    public static class RectHelper
    {
        /// <summary>
        /// 获取矩形的中点坐标.
        /// </summary>
        /// <param name="rect"></param>
        /// <returns></returns>
        public static Point GetCenter(this Rect rect)
        {
            return new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
        }
        /// <summary>
        /// 根据绕中点旋转的角度计算旋转后的矩形在坐标系中所占据的区域
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="rotation">角度，单位度.</param>
        /// <returns></returns>
        public static Rect GetRectWithRotation(this Rect rect, double rotation)
        {
            // Degrees are converted to radians first.
            double cos = Math.Cos(rotation / 180 * Math.PI);
            double sin = Math.Sin(rotation / 180 * Math.PI);
            // Taking absolute values keeps the sizes non-negative for any angle or sign.
            if (cos < 0) cos = -cos;
            if (sin < 0) sin = -sin;
            double oldWidth = rect.Width;
            double oldHeight = rect.Height;
            // For 100x50 at 30 degrees, the width is 100*0.866+50*0.5≈111.6 and the height is
            // 100*0.5+50*0.866≈93.3.
            double newWidth = oldWidth * cos + oldHeight * sin;
            double newHeight = oldWidth * sin + oldHeight * cos;
            // Half the growth is subtracted from Left and Top, so the center stays fixed.
            var newLeft = rect.Left - (newWidth - oldWidth) / 2;
            var newTop = rect.Top - (newHeight - oldHeight) / 2;
            return new Rect(newLeft, newTop, newWidth, newHeight);
        }
    }
}
