namespace garriTra.Helpers.ImageHelper
{
    /// <summary>
    /// Levels start at 0 in declaration order.
    /// </summary>
    public enum GifOptimizationLevel
    {
        O1,
        O2,
        O3
    }

    /// <summary>
    /// 图片效果
    /// </summary>
    public enum Stretch
    {
        /// <summary>
        /// 无(原始大小)
        /// </summary>
        None,

        /// <summary>
        /// 填充(不保持长宽比)
        /// </summary>
        Fill,

        /// <summary>
        /// 适应图形区域(长宽比不变，适合hwnd大小)
        /// </summary>
        Uniform,

        /// <summary>
        /// 填满图形区域(长宽比不变，裁切)
        /// </summary>
        UniformToFill,

        /// <summary>
        /// 适应图形宽度(长宽比不变)
        /// </summary>
        UniformToWidth,

        /// <summary>
        /// 适应图形高度(长宽比不变)
        /// </summary>
        UniformToHeight,

        /// <summary>
        /// 适应图形区域(长宽比不变)
        /// </summary>
        UniformToRect
    }
}
