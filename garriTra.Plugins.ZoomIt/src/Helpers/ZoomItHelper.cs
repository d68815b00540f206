/*
 * Finds, checks and unpacks the ZoomIt executable the plugin keeps in a Files folder next to its
 * own assembly. GetFilePath gives the expected location. Validate accepts a file there, and
 * ExtractExe produces a candidate path from a zip.
 */
using garriTra.Helpers.FileSystemHelper;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Reflection;

namespace garriTra.Plugins.ZoomIt.Helpers
{
    public static class ZoomItHelper
    {
        private static readonly string _productName;
        private static readonly string _appName;
        static ZoomItHelper()
        {
            _productName = "Sysinternals ZoomIt";

            _appName = "ZoomIt.exe";
        }

        public static string GetFilePath()
        {
            // If the assembly location has no directory part, the empty string makes "Files"
            // relative to the current directory; for example, plugins/Z.dll gives plugins/Files.
            var dir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty, "Files");
            DirectoryHelper.CreateDirectory(dir);
            return Path.Combine(dir, _appName);
        }

        public static  bool Validate(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }
            var info = FileVersionInfo.GetVersionInfo(fileName);
            // Ordinal, case-sensitive match; a file with no product name in its version resource
            // gets null here and fails.
            return info.ProductName == _productName;
        }

        public static string ExtractExe(string zipFileName)
        {
            var tempDirectory = DirectoryHelper.CreateTempDirectory(null);
            ZipFile.ExtractToDirectory(zipFileName, tempDirectory);
            // The whole archive is extracted, but the returned path is not checked: if the archive
            // lacks ZoomIt.exe at its root, the path points to nothing.
            return Path.Combine(tempDirectory, _appName);
        }
    }
}
