/*
 * Creates, empties and removes directories, including randomly named ones under the temp path.
 * DeleteDirectory catches failures and logs them through an ILogger resolved from MvvmCross. The
 * other methods let file-system exceptions reach the caller.
 */
using System;
using System.IO;
using Microsoft.Extensions.Logging;
using MvvmCross;

namespace garriTra.Helpers.FileSystemHelper
{
    public static class DirectoryHelper
    {
        public static void CreateDirectory(string directoryName)
        {
            if (Directory.Exists(directoryName))
            {
                return;
            }

            Directory.CreateDirectory(directoryName);
        }

        public static string CreateTempDirectory(string directoryName = null)
        {
            // The optional name and the RandomString(10) result are joined with no separator,
            // directly under the temp path. With "job", the folder name is "job" followed by the
            // random part; with null, only the random part is used.
            var temporaryFilePath = Path.GetTempPath()
                                    + (directoryName ?? string.Empty) + TextHelper.StringHelper.RandomString(10);
            Directory.CreateDirectory(temporaryFilePath);
            return temporaryFilePath;
        }

        public static void DeleteDirectory(string directoryName)
        {
            // Null is rejected before the try block, so this exception reaches the caller instead
            // of being logged.
            if (directoryName == null)
            {
                throw new ArgumentNullException(nameof(directoryName));
            }

            try
            {
                if (Directory.Exists(directoryName))
                {
                    Directory.Delete(directoryName, true);
                }
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, $@"{nameof(DeleteDirectory)}", Array.Empty<object>());
            }
        }

        public static void DeleteAllInDirectory(string directoryName)
        {
            if (!Directory.Exists(directoryName))
            {
                return;
            }

            var directoryInfo = new DirectoryInfo(directoryName);
            foreach (var file in directoryInfo.GetFiles())
            {
                file.Delete();
            }

            // Files are removed first, then each subdirectory recursively; the directory itself is
            // kept.
            foreach (var directory in directoryInfo.GetDirectories())
            {
                directory.Delete(true);
            }
        }
    }
}
