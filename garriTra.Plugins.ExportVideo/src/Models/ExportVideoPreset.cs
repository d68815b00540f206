namespace garriTra.Plugins.ExportVideo.Models
{
    /// <summary>
    /// Members take implicit values 0 to 3, so reordering or inserting members changes each
    /// preset's number.
    /// </summary>
    public enum ExportVideoPreset
    {
        /// <summary>
        /// 低质量
        /// </summary>
        LowQuality,
        /// <summary>
        /// 网络优化
        /// </summary>
        InternetQuality,
        /// <summary>
        /// 演讲优化
        /// </summary>
        PresentationQuality,
        /// <summary>
        /// 自定义
        /// </summary>
        Custom
    }
}
