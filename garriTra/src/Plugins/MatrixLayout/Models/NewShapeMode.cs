namespace garriTra.Plugins.MatrixLayout.Models
{
    /// <summary>
    /// Whether layout reuses the originals, copies them or moves them.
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
