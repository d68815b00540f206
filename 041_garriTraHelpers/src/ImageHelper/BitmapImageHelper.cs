using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace garriTra.Helpers.ImageHelper
{
    /// <summary>
    ///     WPF BitmapImage 的创建：从 GDI+ 位图或字节数组载入，载入后冻结，可跨线程使用.
    /// </summary>
    public static class BitmapImageHelper
    {
        public static BitmapImage BitmapImageFromDrawing(System.Drawing.Bitmap bitmap)
        {
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return BitmapImageFromBytes(stream.ToArray());
            }
        }

        public static BitmapImage BitmapImageFromFile(string filePath)
        {
            return BitmapImageFromBytes(File.ReadAllBytes(filePath));
        }

        public static BitmapImage BitmapImageFromBytes(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            {
                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad 立即读完流，流关闭后图片仍可用.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }
    }
}
