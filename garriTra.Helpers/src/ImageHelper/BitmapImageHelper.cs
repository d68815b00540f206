/*
 * Every way in ends at BitmapImageFromBytes: a GDI+ bitmap is encoded to PNG in a memory stream,
 * and a file is read whole into a byte array. GetImageSizeFromFilePath stands apart and opens the
 * file through GDI+ only for its width and height.
 */
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace garriTra.Helpers.ImageHelper
{
    /// <summary>
    ///     WPF BitmapImage 的创建：从 GDI+ 位图、字节数组或文件载入，载入后冻结，可跨线程使用.
    /// </summary>
    public static class BitmapImageHelper
    {
        public static BitmapImage BitmapImageFromDrawing(System.Drawing.Bitmap bitmap)
        {
            using (var stream = new MemoryStream())
            {
                // PNG is lossless and keeps alpha, so no pixel data is lost on the way from GDI+
                // to WPF.
                bitmap.Save(stream, ImageFormat.Png);
                // ToArray copies the whole buffer whatever the stream position, so no rewind is
                // needed after Save.
                return BitmapImageFromBytes(stream.ToArray());
            }
        }

        /// <summary>
        ///     先读入内存再解码，文件不被占用，解码失败后可删除.
        /// </summary>
        public static BitmapImage BitmapImageFromFile(this string filePath)
        {
            return BitmapImageFromBytes(File.ReadAllBytes(filePath));
        }

        /// <summary>
        ///     图片文件的像素大小 (GDI+ 读取, 也读 EMF/WMF 图元文件).
        /// </summary>
        public static System.Windows.Size GetImageSizeFromFilePath(string filePath)
        {
            // Image.FromFile keeps the file locked until the image is disposed; the using block
            // releases it once the size is read.
            using (var image = System.Drawing.Image.FromFile(filePath))
            {
                return new System.Windows.Size(image.Width, image.Height);
            }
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
                // Because of OnLoad, decoding happens here, so bytes that cannot be decoded make
                // this call throw.
                image.EndInit();
                // Freeze can only follow EndInit; an image still being initialized cannot be
                // frozen.
                image.Freeze();
                return image;
            }
        }
    }
}
