/*
 * Describes one plugin update by id, title, description, version, an Md5 string and a download
 * URL.
 */
using System;

namespace garriTra.Models.Updates
{
    /// <summary>
    /// 更新模型
    /// </summary>
    public class PluginUpdateModel
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Md5 { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
        public string DownloadUrl { get; set; }
    }
}
