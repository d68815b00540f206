/*
 * Handles files in the temp area and on disk: deletes and moves them, builds temp paths, strips
 * illegal characters from names and picks a new name for a file that cannot be opened. Failures in
 * delete and move are logged and never thrown.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using garriTra.Core;
using garriTra.Helpers.RandomHelper;
using MvvmCross;
using MvvmCross.Logging;

namespace garriTra.Helpers.FileSystemHelper
{
    public static class FileHelper
    {
        private static readonly string[] SuffixList = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };
        
        /// <summary>
        /// 删除文件,若文件被占用删除失败则记录日志。
        /// </summary>
        /// <param name="filePath">要删除的文件路径</param>
        public static void DeleteFile(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to delete file " + filePath);
            }
        }

        /// <summary>
        /// 移动文件，将sourceFile移动到destFile的位置。
        /// 如果destFile文件存在，先删除destFile文件，再将sourceFile移动到destFile。
        /// </summary>
        public static void MoveFile(string sourceFileName, string destFileName)
        {
            try
            {
                // Errors are logged, not thrown, so callers cannot tell whether the move happened.
                if (File.Exists(destFileName))
                {
                    File.Delete(destFileName);
                }

                File.Move(sourceFileName, destFileName); //移动文件
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to move file from " + sourceFileName + " to " + destFileName);
            }
        }

        public static string GenerateRandomFilePath(string extension = null)
        {
            // GetRandomFileName already contains a dot and a 3-character extension, so the
            // argument should include its own dot; ".png" gives a name like "abcdefgh.xyz.png".
            return Path.Combine(ProductPaths.GetTempFolder(), Path.GetRandomFileName() + extension);
        }

        public static string GenerateTempUrlFilePath(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                return null;
            }

            var suffix = uri.AbsolutePath.TrimStart('/').Replace('/', '\\');
            
            // Relative or malformed URLs return null, and no directories are created for the path.
            return Path.Combine(ProductPaths.GetTempFolder(), suffix);
        }

        /// <summary>
        /// 根据字符串内容移除非法的windows文件名字符
        /// </summary>
        public static string ValidFileName(string fileName)
        {
            var invalidFileNameChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());

            // Both character sets are escaped into one regex class, so "a:b?.txt" becomes
            // "ab.txt".
            var regex = new Regex("[" + Regex.Escape(invalidFileNameChars) + "]");
            return regex.Replace(fileName, "");
        }

        /// <summary>
        /// 尝试打开文件，若文件被占用则返回修改后的文件名
        /// </summary>
        public static string HandleFileName(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return filePath;
            }

            try
            {
                // Opening with FileMode.Open requests read and write access, so a file locked by
                // another process throws here.
                using (var fileStream = new FileStream(filePath, FileMode.Open)) { }
            }
            catch (Exception)
            {
                // For example, "C:\x\report.pptx" becomes "C:\x\report-" followed by 10 random
                // characters and ".pptx".
                var newFileName = $"{Path.GetFileNameWithoutExtension(filePath)}-{RandomStringHelper.RandomString(10)}{Path.GetExtension(filePath)}";
                var directoryName = Path.GetDirectoryName(filePath);
                if (directoryName != null)
                {
                    filePath = Path.Combine(directoryName, newFileName);
                }
            }

            return filePath;
        }
    }
}
