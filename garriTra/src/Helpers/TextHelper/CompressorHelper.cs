using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace garriTra.Helpers.TextHelper;

/// <summary>
/// Provides methods for compressing and decompressing strings using GZip compression.
/// </summary>
public static class CompressorHelper
{
    /// <summary>
    /// Compresses a string using GZip compression.
    /// </summary>
    /// <param name="contents">The string to be compressed.</param>
    /// <returns>A Base64-encoded string representing the compressed data.</returns>
    public static string CompressString(string contents)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(contents);

        using MemoryStream memoryStream = new();

        using (GZipStream gZipStream = new(memoryStream, CompressionMode.Compress, true))
        {
            gZipStream.Write(bytes, 0, bytes.Length);
        }

        // The gzip stream is disposed first (leaveOpen true) so its footer is flushed before the
        // buffer is read back.
        memoryStream.Position = 0L;
        byte[] gzipBytes = new byte[memoryStream.Length];
        memoryStream.Read(gzipBytes, 0, gzipBytes.Length);

        // Layout is a 4-byte uncompressed length, then the gzip data; e.g. a 10-byte UTF-8 text
        // gives 0A 00 00 00 followed by the gzip bytes, in the machine's byte order.
        byte[] framed = new byte[gzipBytes.Length + 4];
        Buffer.BlockCopy(gzipBytes, 0, framed, 4, gzipBytes.Length);
        Buffer.BlockCopy(BitConverter.GetBytes(bytes.Length), 0, framed, 0, 4);
        return Convert.ToBase64String(framed);
    }

    /// <summary>
    /// Decompresses a compressed text string into its original form.
    /// </summary>
    /// <param name="compressedText">The compressed text to be decompressed.</param>
    /// <returns>The decompressed text.</returns>
    /// <exception cref="ArgumentNullException">Thrown when the <paramref name="compressedText" /> is null.</exception>
    public static string? DecompressString(string? compressedText)
    {
        if (compressedText == null)
        {
            throw new ArgumentNullException(nameof(compressedText));
        }

        byte[] framed = Convert.FromBase64String(compressedText);
        using MemoryStream memoryStream = new();
        // The prefix is the UTF-8 byte count and sizes the output buffer exactly; input shorter
        // than 4 bytes throws.
        int length = BitConverter.ToInt32(framed, 0);
        memoryStream.Write(framed, 4, framed.Length - 4);

        byte[] textBytes = new byte[length];
        memoryStream.Position = 0L;

        using GZipStream gZipStream = new(memoryStream, CompressionMode.Decompress);
        int offset = 0;
        int read;
        // Read can return fewer bytes than asked, so it loops until the buffer is full or the
        // stream ends; if the stream ends early, the unfilled tail stays zero.
        while (offset < textBytes.Length && (read = gZipStream.Read(textBytes, offset, textBytes.Length - offset)) > 0)
        {
            offset += read;
        }
        return Encoding.UTF8.GetString(textBytes);
    }

    /// <summary>
    /// Writes the compressed version of the specified string contents to a file.
    /// </summary>
    /// <param name="filePath">The directory path of the file to write to.</param>
    /// <param name="contents">The contents to be written to the file.</param>
    public static void WriteCompressedStringToFile(string filePath, string contents)
    {
        // The file holds Base64 text, not raw gzip, so only ReadCompressedStringFromFile or
        // DecompressString can read it back.
        File.WriteAllText(filePath, CompressString(contents));
    }

    /// <summary>
    /// Reads a compressed string from a file using the specified file path.
    /// </summary>
    /// <param name="filePath">The file path of the compressed file to read.</param>
    /// <returns>The compressed string decompressed from the file.</returns>
    public static string? ReadCompressedStringFromFile(string filePath)
    {
        return DecompressString(File.ReadAllText(filePath));
    }
}
