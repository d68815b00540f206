/*
 * Captures a laid-out WPF element as a 96-DPI bitmap. It paints the element through a VisualBrush
 * onto a DrawingVisual, then renders that visual into a RenderTargetBitmap.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using JetBrains.Annotations;

namespace garriTra.Helpers.ScreenshotHelper
{
    public static class ScreenshotHelper
    {
        [NotNull]
        public static RenderTargetBitmap CopyFrameworkElementToBitmap([NotNull] FrameworkElement element)
        {
            // The bitmap's pixel size is these measured sizes rounded, so an element of 100.6 by
            // 50.4 gives a 101 by 50 bitmap; both sizes stay zero until the element has been laid
            // out.
            var actualWidth = element.ActualWidth;
            var actualHeight = element.ActualHeight;

            // 创建一个可以将制定控制生成为图片的对象
            // 参数需要（位图的总宽度，位图的总高度，水平方向的值（宽度dpi值是96），垂直方向值（高度dpi值96），像素的格式）
            var bitmap = new RenderTargetBitmap((int)Math.Round(actualWidth),
                (int)Math.Round(actualHeight), 96d, 96d, PixelFormats.Default);

            var dv = new DrawingVisual();

            // 获取该控件的上下文对象，将控件放置其上，就可以生成指定控件的图片
            using (var ctx = dv.RenderOpen())
            {
                var brush = new VisualBrush(element);
                // Drawing the brush into a rectangle at (0,0) puts the element's content at the
                // bitmap origin.
                ctx.DrawRectangle(brush, null, new Rect(new Point(), new Size(actualWidth, actualHeight)));
            }
            bitmap.Render(dv);
            return bitmap;
        }
    }
}
