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
            var exePath = Path.Combine(Path.Combine(dir, "ZoomIt"), ExeName);
            return exePath;
        }

        public static bool Validate(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }

            // A file with no product name gives null, so the check returns false. The comparison
            // is ordinal and case-sensitive.
            var fileExeMagicNumber = FileVersionInfo.GetVersionInfo(fileName).ProductName;
            return string.Equals(fileExeMagicNumber, ExeMagicNumber);
        }

        public static string ExtractExe(string zipFileName)
        {
            if (zipFileName == null)
            {
                throw new ArgumentNullException(nameof(zipFileName));
            }

            var pluginFilePath = Path.GetTempPath();
            // Throws IOException if a file in the archive already exists in the temp folder.
            ZipFile.ExtractToDirectory(zipFileName, pluginFilePath);
            // This path is returned without checking that the archive held the program.
            var exePath = Path.Combine(pluginFilePath, ExeName);

            return exePath;
        }
    }
}
