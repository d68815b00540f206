using System.Drawing;
using System.IO;

namespace garriTra.Helpers.ImageHelper
{
    /// <summary>
    /// The stream is disposed before the image is returned, which the returned Image may still
    /// need.
    /// </summary>
    public static class ImageHelper
    {
        public static Image FromFile(string filePath)
        {
            using (var stream = File.OpenRead(filePath))
            {
                return Image.FromStream(stream);
            }
        }

        public static Image FromBytes(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            {
                return Image.FromStream(stream);
            }
        }
    }
}
