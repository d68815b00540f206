namespace garriTra.Plugins.PresentationRating.ViewModels
{
    /// <summary>
    /// Rating page state; it advances from Default to Scanned to Results.
    /// </summary>
    public enum ScannedKind
    {
        /// <summary>
        /// 未开始扫描文档
        /// </summary>
        Default,
        /// <summary>
        /// 已扫描文档
        /// </summary>
        Scanned,

        /// <summary>
        /// 已完成检测
        /// </summary>
        Results
    }
}
