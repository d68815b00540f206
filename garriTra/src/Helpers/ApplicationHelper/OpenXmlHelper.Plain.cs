using DocumentFormat.OpenXml.Packaging;

using System.IO;
using System.IO.Compression;

namespace garriTra.Helpers.ApplicationHelper
{
    public static class OpenXmlHelper
    {
        /// <summary>
        /// Returns the size of the part's content after Deflate compression. A null part returns 0.
        /// </summary>
        public static long GetPartSize(this OpenXmlPart part)
        {
            if (part == null)
                return 0;

            using var ms = new MemoryStream();

            using (var archive = new ZipArchive(ms, ZipArchiveMode.Create, true))
            using (var partStream = part.GetStream())
            {
                var entry = archive.CreateEntry("tmp.bin");
                using (var entryStream = entry.Open())
                {
                    partStream.CopyTo(entryStream);
                }
            }

            // This is read after the archive is closed, so the last compressed data and
            // the zip directory have been flushed. The value is the final archive size.
            return ms.Length;
        }
    }

}
