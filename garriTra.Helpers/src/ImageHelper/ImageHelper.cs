using System.Drawing;
using System.IO;

namespace garriTra.Helpers.ImageHelper
{
    /// <summary>
    /// Each returned Image keeps its own in-memory source stream open, which the returned Image
    /// needs.
    /// </summary>
    public static class ImageHelper
    {
        public static Image FromFile(string filePath)
        {
            return FromBytes(File.ReadAllBytes(filePath));
        }

        public static Image FromBytes(byte[] bytes)
        {
            var stream = new MemoryStream(bytes);
            return Image.FromStream(stream);
        }
    }
}
