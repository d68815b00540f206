namespace garriTra.Plugins.UniformFont.Models
{
    public enum UniformFontMode
    {
        /// <summary>
        /// 按主题
        /// </summary>
        Theme,

        /// <summary>
        /// 按自定义
        /// </summary>
        Force,

        /// <summary>
        /// 按核心字体替换
        /// </summary>
        Core
    }
}
