/*
 * Formats byte counts and deletes or moves files, logging any failure instead of throwing. Builds
 * random or URL-derived paths under the temp folder and strips invalid characters from names.
 * Finds a substitute name for a file that cannot be opened and encodes bytes as data URIs.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Logging;
using MvvmCross;

namespace garriTra.Helpers.FileSystemHelper
{
    public static class FileHelper
    {
        private static readonly string[] SuffixList = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };

        /// <summary>
        /// A byte count in the largest unit it reaches (steps of 1024), e.g. 1536 with one decimal
        /// place gives "1.5 KB".
        /// </summary>
        public static string GetSizeSuffix(long value, int decimalPlaces)
        {
            if (value < 0)
            {
                // Negative counts are formatted by their magnitude with a leading minus, so -2048
                // with one decimal place gives "-2.0 KB".
                return "-" + GetSizeSuffix(-value, decimalPlaces);
            }

            var index = 0;
            decimal size = value;
            while (size >= 1024 && index < SuffixList.Length - 1)
            {
                size /= 1024;
                index++;
            }

            // The "n" format uses the current culture's separators, so 1023 with no decimals gives
            // "1,023 bytes" in en-US.
            return string.Format("{0:n" + decimalPlaces + "} {1}", size, SuffixList[index]);
        }

        public static void TryDeleteFile(string filePath)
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
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, $"{nameof(TryDeleteFile)}: {filePath}", Array.Empty<object>());
            }
        }

        public static void TryMoveFile(string sourceFileName, string destFileName)
        {
            try
            {
                // The destination is deleted first so that File.Move does not fail on an existing
                // file. If the move then fails, the old destination file is already gone.
                if (File.Exists(destFileName))
                {
                    File.Delete(destFileName);
                }

                File.Move(sourceFileName, destFileName);
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, $"{nameof(TryMoveFile)}: {sourceFileName} to {destFileName}", Array.Empty<object>());
            }
        }

        public static string GetRandomFilePath(string extension = null)
        {
            // Path.GetRandomFileName already has a dot and a random extension, so the given
            // extension is appended after it and needs its own dot.
            return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + extension);
        }

        public static string GetRandomFileNameWithoutExtension()
        {
            return Path.GetFileNameWithoutExtension(Path.GetRandomFileName());
        }

        public static string GetFilePathFromUrl(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                throw new FormatException(url);
            }

            var filePath = uri.AbsolutePath.TrimStart('/').Replace('/', '\\');

            return Path.Combine(Path.GetTempPath(), filePath);
        }

        public static string ValidateFileName(string fileName)
        {
            var invalidChars = new string(Path.GetInvalidPathChars()) + new string(Path.GetInvalidFileNameChars());
            // All invalid path and file-name characters go into one escaped character class, and
            // each run of them is removed.
            var reStr = $"[{Regex.Escape(invalidChars)}]+";
            return new Regex(reStr).Replace(fileName, "");
        }

        public static string GetWritableFilePath(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return filePath;
            }

            try
            {
                // Opening with FileMode.Open and the default read-write access tests whether the
                // existing file can be used; the stream is closed at once.
                using (var stream = new FileStream(filePath, FileMode.Open))
                {
                }
            }
            catch (Exception)
            {
                // On any open failure, a sibling name of the file name, "_", RandomString(10) and
                // the extension is returned without being checked. A path with no directory part
                // keeps the original path.
                var directoryName = Path.GetDirectoryName(filePath);
                var random = TextHelper.StringHelper.RandomString(10);
                var fileName = Path.GetFileNameWithoutExtension(filePath);
                var extension = Path.GetExtension(filePath);
                var duplicatedFileName = $"{fileName}_{random}{extension}";
                if (directoryName != null)
                {
                    filePath = Path.Combine(directoryName, duplicatedFileName);
                }
            }

            return filePath;
        }

        public static string ReadFileAsDataUri(string filePath)
        {
            var fileBytes = File.ReadAllBytes(filePath);
            return ReadBytesAsDataUri(Path.GetExtension(filePath), fileBytes);
        }


        public static string ReadBytesAsDataUri(string extension, byte[] bytes)
        {
            var imageType = extension.TrimStart('.');
            // The MIME type is always "image/" plus the extension text, so ".png" gives
            // "data:image/png;base64,...".
            return $"data:image/{imageType};base64,{Convert.ToBase64String(bytes)}";
        }
    }
}
