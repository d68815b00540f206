namespace garriTra.Plugins.CompressPresentation.Models
{
    /// <summary>
    /// Explicit values allow storing the choices as integers; keep them stable.
    /// </summary>
    public enum CompressPresentationKind
    {
        /// <summary>
        /// 压缩颜色和格式
        /// </summary>
        Layout = 0,
        /// <summary>
        /// 压缩动画
        /// </summary>
        Animation = 1,
        /// <summary>
        /// 删除幻灯片外的内容
        /// </summary>
        OffSlideContent = 2,
        /// <summary>
        /// 删除不可见的内容
        /// </summary>
        InvisibleContent = 3,
        /// <summary>
        /// 删除备注
        /// </summary>
        Note = 4,
        /// <summary>
        /// 删除批注
        /// </summary>
        Comment = 5,
    }
}
