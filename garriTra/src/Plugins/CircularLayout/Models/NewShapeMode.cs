namespace garriTra.Plugins.CircularLayout.Models
{
    /// <summary>
    /// Whether layout reuses the original shapes, copies them or moves them.
    /// </summary>
    public enum NewShapeMode
    {
        /// <summary>
        /// 不产生新图
        /// </summary>
        None,
        /// <summary>
        /// 复制
        /// </summary>
        Copy,
        /// <summary>
        /// 移动
        /// </summary>
        Move
    }
}
