/*
 * Only the file stream is disposed here; the source stream stays open and belongs to the caller.
 */
using System.IO;

namespace garriTra.Helpers.StreamHelper
{
    public static class StreamHelper
    {
        /// <summary>
        ///     把流从当前位置写到文件；文件已存在时覆盖.
        /// </summary>
        public static void WriteStreamToFile(Stream stream, string filePath)
        {
            using (var fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                // Copying starts at the source's current Position, so a stream that was just
                // written must be rewound first, or the file comes out empty.
                stream.CopyTo(fileStream);
            }
        }
    }
}
