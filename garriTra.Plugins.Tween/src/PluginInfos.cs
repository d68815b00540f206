namespace garriTra.Plugins.Tween
{
    /// <summary>
    /// PluginName doubles as the plug-in Id, so changing it changes how the plug-in is identified.
    /// </summary>
    public class PluginInfos
    {
        /// <summary>
        /// 插件名称
        /// </summary>
        public const string PluginName = "garriTra.Plugins.Tween";
        /// <summary>
        /// 插件开发者
        /// </summary>
        public const string PluginPublisher = "lorneRix";
        /// <summary>
        /// 插件版本
        /// </summary>
        public const string PluginVersion = "1.0.0";
        /// <summary>
        /// 插件描述
        /// </summary>
        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";
        /// <summary>
        /// 插件版权
        /// </summary>
        public const string PluginCopyright = "Copyright © 2016-2019 Example Software Co., Ltd.";
        /// <summary>
        /// 唯一标识符（GUID）
        /// </summary>
        public const string PluginIdentifier = "2c7c336d-db73-46f3-901f-f96cbcf3a0ab";
    }
}
