using System;
using System.IO;
using System.Linq;
using garriTra.Core;
using garriTra.Helpers.EncryptHelper;

namespace garriTra.Client.Core.Download
{
    /// <summary>
    /// 下载缓存位置：files go to a Downloads folder under the product's temp folder.
    /// </summary>
    internal static class Config
    {
        public static string DownloadCachePath => Path.Combine(ProductPaths.GetTempFolder(), "Downloads");

        /// <summary>
        /// A download without a file name is cached under the MD5 of its URL, keeping the URL's
        /// file extension, so the same URL always maps to the same file.
        /// </summary>
        public static string GetDownloadCachePath(string url)
        {
            var extension = Uri.TryCreate(url, UriKind.Absolute, out var uri) ? Path.GetExtension(uri.AbsolutePath) : string.Empty;
            if (extension.Any(c => Path.GetInvalidFileNameChars().Contains(c)))
            {
                extension = string.Empty;
            }

            return Path.Combine(DownloadCachePath, Md5Helper.FromString(url) + extension);
        }
    }
}
