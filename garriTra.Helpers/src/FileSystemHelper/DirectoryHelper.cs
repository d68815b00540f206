/*
 * Creates and deletes directories, including random temp directories under the product's temp
 * folder. Create and delete report failures as false after logging, and treat an existing or a
 * missing directory as success. Clearing a directory's contents keeps the directory itself.
 */
using System;
using System.IO;
using garriTra.Core;
using garriTra.Helpers.RandomHelper;
using MvvmCross;
using MvvmCross.Logging;

namespace garriTra.Helpers.FileSystemHelper
{
    public static class DirectoryHelper
    {
        public static bool CreateDirectory(string directoryName)
        {
            if (directoryName == null)
            {
                // Null throws, while other bad paths are logged and give false.
                throw new ArgumentNullException("directoryName");
            }

            if (Directory.Exists(directoryName))
            {
                return true;
            }

            try
            {
                var directoryInfo = Directory.CreateDirectory(directoryName);
                return directoryInfo.Exists;
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to create directory");
                return false;
            }
        }

        /// <summary>
        /// 尝试创建临时文件夹
        /// </summary>
        public static string CreateTempDirectory(string directoryName = null)
        {
            // The optional subfolder name is passed as an empty string when null, which
            // Path.Combine skips, so the result is temp folder, optional name, then 10 random
            // characters.
            var dirPath = Path.Combine(ProductPaths.GetTempFolder(), directoryName ?? string.Empty, RandomStringHelper.RandomString(10));
            if (CreateDirectory(dirPath))
            {
                return dirPath;
            }
            // An empty string, not null, signals failure.
            return string.Empty;
        }

        public static bool DeleteDirectory(string directoryName)
        {
            if (directoryName == null)
            {
                throw new ArgumentNullException("directoryName");
            }

            try
            {
                if (Directory.Exists(directoryName))
                {
                    // The delete is recursive, and a directory that is already missing counts as
                    // success.
                    Directory.Delete(directoryName, true);
                }

                return true;
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to delete directory");
                return false;
            }
        }

        public static bool DeleteAllInDirectory(string directoryName)
        {
            // A missing directory counts as already empty.
            if (!Directory.Exists(directoryName))
            {
                return true;
            }

            var dir = new DirectoryInfo(directoryName);
            // Unlike the other methods here, deletion errors are not caught and reach the caller.
            foreach (var fi in dir.GetFiles())
            {
                fi.Delete();
            }

            foreach (var di in dir.GetDirectories())
            {
                di.Delete(true);
            }

            return true;
        }
    }
}
