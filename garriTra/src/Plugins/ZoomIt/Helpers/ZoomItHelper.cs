using garriTra.Base.Plugins;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;

namespace garriTra.Plugins.ZoomIt.Helpers
{
    /// <summary>
    /// Locates, checks and unpacks the bundled ZoomIt program.
    /// </summary>
    public static class ZoomItHelper
    {
        private static readonly string ExeMagicNumber = "MZ";
        private static readonly string ExeName = "ZoomIt.exe";

        public static string GetFilePath()
        {
            var dir = FileLocator.GetFilePath();
            // Gives <dir>\ZoomIt\ZoomIt.exe under the located folder.
            return Path.Combine(Path.Combine(dir, "ZoomIt"), ExeName);
        }

        public static bool Validate(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }

            // The first two bytes of the file are read as the header signature. The comparison
            // is ordinal and case-sensitive.
            var header = new byte[2];
            using (var stream = File.OpenRead(fileName))
            {
                stream.Read(header, 0, header.Length);
            }
            var fileExeMagicNumber = System.Text.Encoding.ASCII.GetString(header);
            return string.Equals(fileExeMagicNumber, ExeMagicNumber);
        }

        public static string ExtractExe(string zipFileName)
        {
            if (zipFileName == null)
            {
                throw new ArgumentNullException(nameof(zipFileName));
            }

            // Each extraction gets a new folder under the temp folder, so files of an earlier
            // extraction are not in the way.
            var pluginFilePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            ZipFile.ExtractToDirectory(zipFileName, pluginFilePath);
            // This path is returned without checking that the archive held the program.
            var exePath = Path.Combine(pluginFilePath, ExeName);

            return exePath;
        }
    }
}
