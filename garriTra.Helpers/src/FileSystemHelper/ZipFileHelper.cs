/*
 * Packs a set of files into a new zip archive, replacing any archive already at the target path.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace garriTra.Helpers.FileSystemHelper
{
    public static class ZipFileHelper
    {
        public static void CreateFromFiles(IEnumerable<string> files, string zipFilePath)
        {
            if (File.Exists(zipFilePath))
            {
                File.Delete(zipFilePath);
            }

            using (var fileStream = new FileStream(zipFilePath, FileMode.Create))
            {
                using (var archive = new ZipArchive(fileStream, ZipArchiveMode.Create))
                {
                    foreach (var file in files)
                    {
                        // Each entry is named with the file name alone, so two files with the same
                        // name in different folders give duplicate entry names.
                        archive.CreateEntryFromFile(file, Path.GetFileName(file));
                    }
                }
            }
        }
    }
}
