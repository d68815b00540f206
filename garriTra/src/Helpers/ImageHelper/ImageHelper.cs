using System.Drawing;
using System.IO;

namespace garriTra.Helpers.ImageHelper
{
    public static class ImageHelper
    {
        /// <summary>
        /// Reads the file into a memory stream that stays open with the image. GDI+ images often need their stream
        /// kept open, so the stream is not closed on return.
        /// </summary>
        public static System.Drawing.Image FromFile(string filePath)
        {
            return FromBytes(File.ReadAllBytes(filePath));
        }

        /// <summary>
        /// Same pattern for a byte array; the MemoryStream stays open while the image is used.
        /// </summary>
        public static Image FromBytes(byte[] bytes)
        {
            var ms = new MemoryStream(bytes);
                return Image.FromStream(ms);
        }
    }
}
