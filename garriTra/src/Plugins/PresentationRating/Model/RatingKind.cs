namespace garriTra.Plugins.PresentationRating.Model
{
    /// <summary>
    /// 评分标准的类型
    /// </summary>
    public enum RatingKind
    {
        /// <summary>
        /// 文本
        /// </summary>
        Font,

        /// <summary>
        /// 主题
        /// </summary>
        Theme,

        /// <summary>
        /// 参考线
        /// </summary>
        Guide,

        /// <summary>
        /// 图像
        /// </summary>
        Image,

        /// <summary>
        /// 颜色
        /// </summary>
        Color,

        /// <summary>
        /// 版式
        /// </summary>
        Layout
    }
}
