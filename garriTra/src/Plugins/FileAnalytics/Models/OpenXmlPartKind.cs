namespace garriTra.Plugins.FileAnalytics.Models
{
    /// <summary>
    /// Category of an Open XML part in the size breakdown. Slides groups individual Slide nodes, so
    /// it can act as a parent rather than a leaf.
    /// </summary>
    public enum OpenXmlPartKind
    {
        /// <summary>
        /// 通用
        /// </summary>
        Base,

        /// <summary>
        /// 图表
        /// </summary>
        Chart,

        /// <summary>
        /// 图示
        /// </summary>
        Diagram,

        /// <summary>
        /// 内嵌
        /// </summary>
        Embed,

        /// <summary>
        /// 图片
        /// </summary>
        Image,

        /// <summary>
        /// 音视频
        /// </summary>
        Media,

        /// <summary>
        /// 其它
        /// </summary>
        Other,

        /// <summary>
        /// 单个页面
        /// </summary>
        Slide,

        /// <summary>
        /// 页面组
        /// </summary>
        Slides,

        /// <summary>
        /// 版式
        /// </summary>
        SlideLayout,

        /// <summary>
        /// 母版
        /// </summary>
        SlideMaster
    }
}
