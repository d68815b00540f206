namespace garriTra.Plugins.ExportVideo
{
    /// <summary>
    /// 插件基本信息
    /// </summary>
    public class PluginInfos
    {
        /// <summary>
        /// 插件名称
        /// </summary>
        public const string PluginName = "garriTra.Plugins.ExportVideo";
        
        /// <summary>
        /// 插件发行商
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
        /// 插件版权信息
        /// </summary>
        public const string PluginCopyright = "Copyright © 2016-2019 Example Software Co., Ltd.";

        /// <summary>
        /// 插件识别码
        /// </summary>
        public const string PluginIdentifier = "c6635c70-aa71-4595-8bbb-b4a1b79be1ad";
    }
}
