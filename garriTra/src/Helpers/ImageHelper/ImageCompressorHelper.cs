/*
 * Shrinks image bytes or files by writing them to temporary files and running an external
 * executable on them. GIF data goes to the program at ApplicationFileName. JPEG data, and any
 * other non-icon format re-saved as PNG, goes to the one at JpegOptimPath. CompressImage picks the
 * format and compressor, CompressFile runs it and keeps whichever of input and output is smaller,
 * and RunCmdProcess launches the process, leaving a copy of the input at the destination when the
 * tool fails.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Microsoft.Extensions.Logging;
using MvvmCross;

namespace garriTra.Helpers.ImageHelper
{
    public static class ImageCompressorHelper
    {
        /// <summary>
        /// Both executables are resolved under the application's base directory, not the working
        /// directory.
        /// </summary>
        private static readonly string ApplicationFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lib\\ImageProcess\\ImageCompression.exe");
        private static readonly string JpegOptimPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Lib\\ImageProcess\\jpegoptim.exe");

        /// <summary>
        /// 图片压缩方法
        /// </summary>
        /// <param name="bytes">图片的二进制数组</param>
        /// <param name="quality">图片压缩质量（注：该值并不是压缩后图片的大小，而是压缩比例）</param>
        /// <returns>压缩后的图片二进制数组</returns>
        public static byte[] CompressImage(byte[] bytes, int quality, GifOptimizationLevel gifOptimizationLevel = GifOptimizationLevel.O3, int gifColors = 256)
        {
            // Null input, like icon input below, yields null; the file overloads then write
            // nothing.
            if (bytes == null)
                return null;

            using (var oldImage = Image.FromStream(new MemoryStream(bytes)))
            {
                var formate = oldImage.RawFormat;
                if (formate.Equals(ImageFormat.Icon) || formate.Equals(ImageFormat.Icon))
                    return null;

                Func<string, string, bool> compress;
                string ext;
                if (formate.Equals(ImageFormat.Gif))
                {
                    ext = ".gif";
                    compress = (src, dest) => CompressGif(src, dest, gifOptimizationLevel, gifColors);
                }
                else if (formate.Equals(ImageFormat.Jpeg))
                {
                    ext = ".jpg";
                    compress = (src, dest) => CompressJpg(src, dest, quality);
                }
                else
                {
                    ext = ".png";
                    // Formats other than GIF and JPEG are re-encoded as PNG, so the returned bytes
                    // may differ in format from the input.
                    formate = ImageFormat.Png;
                    compress = (src, dest) => CompressPng(src, dest, quality);
                }

                var filePath = FileSystemHelper.FileHelper.GetRandomFilePath(ext);

                oldImage.Save(filePath, formate);
                var compressBytes = CompressFile(filePath, compress);
                File.Delete(filePath);
                return compressBytes;
            }
        }

        /// <summary>
        /// Returns the smaller of input and output. The compressor's bool is ignored because a
        /// failed run leaves a copy of the input at the destination, and the size check then
        /// returns the input. Both temp files, including filePath itself, are deleted afterwards.
        /// </summary>
        private static byte[] CompressFile(string filePath, Func<string, string, bool> compress)
        {
            var extension = Path.GetExtension(filePath);
            var srcFile = filePath;
            var destFile = FileSystemHelper.FileHelper.GetRandomFilePath(extension);

            try
            {
                compress(srcFile, destFile);

                // A file named like the destination but with its extension replaced by _optim is
                // taken as the output when it exists.
                var optimPath = Path.Combine(Path.GetDirectoryName(destFile), Path.GetFileNameWithoutExtension(destFile) + "_optim");
                if (File.Exists(optimPath))
                    destFile = optimPath;

                // The output wins only when strictly smaller: 120 KB in and 90 KB out returns the
                // output, while 130 KB or 120 KB out returns the input.
                return File.Exists(srcFile) && File.Exists(destFile) && (new FileInfo(srcFile).Length > new FileInfo(destFile).Length) ? File.ReadAllBytes(destFile) : File.ReadAllBytes(srcFile);
            }
            finally
            {
                File.Delete(srcFile);
                File.Delete(destFile);
            }
        }

        /// <summary>
        /// Overwrites srcFile when destFile is null.
        /// </summary>
        public static void CompressImage(string srcFile, string destFile = null, int quality = 100)
        {
            if (destFile == null)
                destFile = srcFile;

            var bytes = CompressImage(File.ReadAllBytes(srcFile), quality);
            if (bytes == null)
                return;

            File.WriteAllBytes(destFile, bytes);
        }

        /// <summary>
        /// Renders the thumbnail to a temp file in the source's format, then compresses it with the
        /// byte overload. The temp file is removed even if a step throws.
        /// </summary>
        public static void CompressThumbnail(string srcFile, string destFile, int width, int height, Stretch stretch, int quality = 80)
        {
            var tempFile = FileSystemHelper.FileHelper.GetRandomFilePath(Path.GetExtension(srcFile));

            try
            {
                using (var image = ImageHelper.FromFile(srcFile))
                {
                    using (var thumbnail = image.GenerateThumbnail(width, height, stretch))
                        thumbnail.Save(tempFile, image.RawFormat);
                }

                var bytes = CompressImage(File.ReadAllBytes(tempFile), quality);
                if (bytes == null)
                    return;

                File.WriteAllBytes(destFile, bytes);
            }
            finally
            {
                File.Delete(tempFile);
            }
        }

        public static bool CompressJpg(string srcFilePath, string dstFilePath, int quality)
        {
            return RunImageCompress(srcFilePath, dstFilePath, quality);
        }

        public static bool CompressPng(string srcFilePath, string dstFilePath, int quality)
        {
            return RunImageCompress(srcFilePath, dstFilePath, quality);
        }

        private static bool RunImageCompress(string srcFilePath, string dstFilePath, int quality)
        {
            // Clamps quality to 1–100, so 0 becomes 1 and 150 becomes 100.
            if (quality < 1)
                quality = 1;
            if (quality > 100)
                quality = 100;

            // Only the destination is passed because this tool rewrites the file in place;
            // RunCmdProcess copies the source there first.
            var strArguments = $@"--max={quality} ""{dstFilePath}""";
            return RunCmdProcess(JpegOptimPath, strArguments, srcFilePath, dstFilePath, true);
        }

        public static bool CompressGif(string srcFilePath, string dstFilePath, GifOptimizationLevel level, int colorsCount = 0)
        {
            // With O3 and 256 this gives -O3 --colors 256 -o "dst" "src"; a colorsCount of 0 omits
            // the colour option.
            var strArguments = $"-{level}{(colorsCount == 0 ? "" : $" --colors {colorsCount}")} -o \"{dstFilePath}\" \"{srcFilePath}\"";
            return RunCmdProcess(ApplicationFileName, strArguments, srcFilePath, dstFilePath, false);
        }

        private static bool RunCmdProcess(
            string app,
            string arguments,
            string srcFilePath,
            string dstFilePath,
            bool withJpegOptim = false)
        {
            // Removes any stale destination so an old file is not mistaken for fresh output.
            File.Delete(dstFilePath);
            if (withJpegOptim)
                File.Copy(srcFilePath, dstFilePath, true);

            var workingDirectory = Path.GetDirectoryName(srcFilePath);
            var startInfo = new ProcessStartInfo(app, arguments)
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true,
                WorkingDirectory = workingDirectory,
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true
            };

            var process = Process.Start(startInfo);
            process?.WaitForExit();
            if (process != null && process.ExitCode == 0)
                return true;
            // On a nonzero exit, or when no process started, stderr is logged at debug level. The
            // source is then copied over the destination so callers still find a usable file
            // there.
            Mvx.IoCProvider.Resolve<ILogger>().LogDebug(new Exception(process == null ? null : process.StandardError.ReadToEnd()),
                $"Image compression - {srcFilePath}");

            if (File.Exists(dstFilePath))
                File.Delete(dstFilePath);

            File.Copy(srcFilePath, dstFilePath, true);
            return false;
        }
    }
}
