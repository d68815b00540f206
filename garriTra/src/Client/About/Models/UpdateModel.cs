/*
 * Describes an update package returned by the server and decides whether its version is newer than
 * the running product.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using garriTra.Core;

namespace garriTra.Client.About.Models
{
    public record UpdateModel(string Title, string Version, string Description, List<UpdateDetailModel> Items, string DownloadUrl, string Md5, string Thumbnail)
    {
        public UpdateDetailModel Detail => Items!.FirstOrDefault();
        /// <summary>
        /// An unparseable Version counts as not new; "2.1.0" against 2.0.5 is newer.
        /// </summary>
        public Boolean IsNewVersion => global::System.Version.TryParse(Version, out var version) && version.CompareTo(ProductInfos.Version) > 0;
    }
}
