using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Version = System.Version;

namespace garriTra.Models.Session
{
    /// <summary>
    /// Members have explicit values 1 to 5, so the default 0 is not a named level; JSON uses the
    /// lowercase strings.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum UpdateLevel
    {
        [EnumMember(Value = "normal")]
        Normal = 1,
        [EnumMember(Value = "slow")]
        Slow = 2,
        [EnumMember(Value = "fast")]
        Fast = 3,
        [EnumMember(Value = "release")]
        Release = 4,
        [EnumMember(Value = "standard")]
        Standard = 5
    }

    /// <summary>
    /// Update notice with release texts, download link and its MD5 checksum.
    /// </summary>
    public interface IUpdate
    {
        /// <summary>
        /// Logo
        /// </summary>
        ILogo Logo { get; }

        /// <summary>
        /// Title
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Version
        /// </summary>
        string Version { get; }

        /// <summary>
        /// Description
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Items
        /// </summary>
        IEnumerable<IUpdateDetail> Items { get; }

        /// <summary>
        /// All updated items
        /// </summary>
        IUpdateDetail Detail { get; }

        /// <summary>
        /// Download url 
        /// </summary>
        string DownloadUrl { get; }

        /// <summary>
        /// Current MD5
        /// </summary>
        string Md5 { get; }

        /// <summary>
        /// Thumbnail
        /// </summary>
        string Thumbnail { get; }

        /// <summary>
        /// Update level
        /// </summary>
        UpdateLevel Level { get; }

        /// <summary>
        /// Has the new version ?
        /// </summary>
        /// <param name="productVersion">The product version</param>
        /// <returns>Yes or Not</returns>
        bool HasNewVersion(Version productVersion);
    }
}
