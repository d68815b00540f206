/*
 * Image helpers for GDI+ and WPF. They load a detached Bitmap copy from bytes, convert a Bitmap to
 * a WPF BitmapSource, overlay a resource image, and scale an image into a thumbnail laid out by
 * StretchHelper.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

using garriTra.Helpers;
using garriTra.Properties;

using Brushes = System.Drawing.Brushes;
using Graphics = System.Drawing.Graphics;
using Image = System.Drawing.Image;
using Pen = System.Drawing.Pen;

namespace garriTra.Helpers.ImageHelper
{
    public static class BitmapHelper
    {
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        public static Bitmap FromFile(string filePath)
        {
            return FromBytes(File.ReadAllBytes(filePath));
        }

        public static Bitmap FromBytes(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            {
                var image = Image.FromStream(stream);
                // new Bitmap copies the pixels, so the result no longer needs the stream, and the
                // stream can be disposed here.
                return new Bitmap(image);
            }
        }

        public static BitmapSource ToBitmapSource(this Bitmap source)
        {
            // The GDI bitmap handle created here is released before this method returns.
            var hBitmap = source.GetHbitmap();

            try
            {
                // A zero palette handle, an empty rect meaning the whole bitmap, and default size
                // options give a full-size copy.
                var result = Imaging.CreateBitmapSourceFromHBitmap(
                    hBitmap,
                    IntPtr.Zero,
                    System.Windows.Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());

                return result;
            }
            finally
            {
                DeleteObject(hBitmap);
            }
        }

        public static Bitmap AddHint(this Image source)
        {
            var result = new Bitmap(source);

            using (var gdi = Graphics.FromImage(result))
            {
                gdi.SmoothingMode = SmoothingMode.HighQuality;

                var w = result.Width;
                var h = result.Height;

                var rct = new RectangleF(0, 0, w, h);

                // Source and destination share one rectangle, so the overlay is clipped to the
                // target's pixel size, not scaled.
                gdi.DrawImage(
                    Resources.RibbonButtonHintShadow_Image,
                    rct,
                    rct,
                    GraphicsUnit.Pixel);

                return result;
            }
        }

        public static Bitmap GenerateThumbnail(
            this Image source,
            int width,
            int height,
            Stretch stretch)
        {
            var sourceHeight = source.Height;
            var sourceWidth = source.Width;

            var stretchRect = StretchHelper.GetStretchRect(
                new System.Windows.Size(sourceWidth, sourceHeight),
                new System.Windows.Rect(0, 0, width, height),
                stretch);

            // Truncating to int drops fractions, so an offset of 33.7 becomes 33.
            var targetRect = new Rectangle(
                (int)stretchRect.Left,
                (int)stretchRect.Top,
                (int)stretchRect.Width,
                (int)stretchRect.Height);
            var sourceRect = new Rectangle(0, 0, sourceWidth, sourceHeight);

            // A zero dimension takes its size from the stretch result. A 400x200 source with width
            // 100, height 0 and UniformToWidth scales by 0.25, giving a 100x50 canvas.
            if (height == 0 || width == 0)
            {
                width = targetRect.Width;
                height = targetRect.Height;
            }

            // An unscaled copy comes back only when the source is smaller on both axes.
            if ((sourceWidth < width) && (sourceHeight < height))
            {
                return new Bitmap(source);
            }

            var result = new Bitmap(width, height);

            using (var gr = Graphics.FromImage(result))
            {
                // SourceCopy writes pixels without blending; canvas areas outside targetRect keep
                // their initial pixels.
                gr.CompositingMode = CompositingMode.SourceCopy;
                gr.CompositingQuality = CompositingQuality.HighQuality;
                gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
                gr.SmoothingMode = SmoothingMode.HighQuality;
                gr.PixelOffsetMode = PixelOffsetMode.HighQuality;

                gr.DrawImage(source, targetRect, sourceRect, GraphicsUnit.Pixel);

                return result;
            }
        }
    }
}
