/*
 * Measures how large an Open XML part is once compressed, by zipping its stream into a memory
 * buffer and returning the buffer's length. That length includes the zip headers as well as the
 * compressed data.
 */
using System.IO;
using System.IO.Compression;
using DocumentFormat.OpenXml.Packaging;

namespace garriTra.Helpers.ApplicationHelper;

public static class OpenXmlHelper
{
    public static long GetPartSize(this OpenXmlPart part)
    {
        // A null part counts as size zero.
        if (part == null)
            return 0L;

        using var tempStream = new MemoryStream();
        // leaveOpen keeps tempStream usable. The archive must be disposed first, so that its
        // directory is written before Length is read.
        using (var archive = new ZipArchive(tempStream, ZipArchiveMode.Create, true))
        {
            var entry = archive.CreateEntry(DalveDex.Resources._3d409_374738_376493);

            using var partStream = part.GetStream();
            using var entryStream = entry.Open();

            partStream.CopyTo(entryStream);
        }

        return tempStream.Length;
    }
}
