using System.Drawing;
using System.IO;

namespace garriTra.Helpers.ImageHelper
{
    public static class ImageHelper
    {
        /// <summary>
        /// Reads through a stream that is closed on return. GDI+ images often need their stream
        /// kept open, so this pattern can fail on some formats.
        /// </summary>
        public static System.Drawing.Image FromFile(string filePath)
        {
            using (var fs = File.OpenRead(filePath))
            {
                return System.Drawing.Image.FromStream(fs);
            }
        }

        /// <summary>
        /// Same pattern for a byte array; the MemoryStream is disposed before the image is used.
        /// </summary>
        public static Image FromBytes(byte[] bytes)
        {
            using (var ms = new MemoryStream(bytes))
                return Image.FromStream(ms);
        }
    }
}
