/*
 * Packs a string into Base64 text and back, optionally through a file. The UTF-8 bytes are
 * gzip-compressed and prefixed with a four-byte header holding the uncompressed byte count.
 * DecompressString relies on that header to size its output buffer, so only text produced by
 * CompressString can be read back.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace garriTra.Helpers.TextHelper
{
    public static class CompressorHelper
    {
        public static string CompressString(string contents)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(contents);

            using (MemoryStream memoryStream = new MemoryStream())
            {
                // leaveOpen is true so the memory stream survives the gzip stream's disposal. That
                // disposal is what flushes the final compressed block and footer before the bytes
                // are read below.
                using (GZipStream zipStream = new GZipStream(memoryStream, CompressionMode.Compress, true))
                {
                    zipStream.Write(buffer, 0, buffer.Length);
                }

                memoryStream.Position = 0;

                byte[] compressedData = new byte[memoryStream.Length];
                memoryStream.Read(compressedData, 0, compressedData.Length);

                byte[] zipBuffer = new byte[compressedData.Length + 4];
                Buffer.BlockCopy(compressedData, 0, zipBuffer, 4, compressedData.Length);
                // The header uses BitConverter's machine byte order; for "abc" on a little-endian
                // machine it is 03 00 00 00, followed by the gzip bytes.
                Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, zipBuffer, 0, 4);

                return Convert.ToBase64String(zipBuffer);
            }
        }

        public static string DecompressString(string compressedText)
        {
            byte[] zipBuffer = Convert.FromBase64String(compressedText);

            using (MemoryStream memoryStream = new MemoryStream())
            {
                int dataLength = BitConverter.ToInt32(zipBuffer, 0);
                memoryStream.Write(zipBuffer, 4, zipBuffer.Length - 4);

                byte[] buffer = new byte[dataLength];

                memoryStream.Position = 0;

                using (GZipStream zipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
                {
                    int offset = 0;
                    int read;
                    // Read may return fewer bytes than asked, so this loops until the buffer is
                    // full or the stream ends; any unfilled bytes stay zero.
                    while (offset < buffer.Length && (read = zipStream.Read(buffer, offset, buffer.Length - offset)) > 0)
                    {
                        offset += read;
                    }

                    return Encoding.UTF8.GetString(buffer);
                }
            }
        }

        public static void WriteCompressedStringToFile(string filePath, string contents)
        {
            File.WriteAllText(filePath, CompressString(contents));
        }

        public static string ReadCompressedStringFromFile(string filePath)
        {
            return DecompressString(File.ReadAllText(filePath));
        }
    }
}
