namespace garriTra.Plugins.ExportImagePres
{
    /// <summary>
    /// 插件信息
    /// </summary>
    public class PluginInfos
    {
        /// <summary>
        /// 插件命称
        /// </summary>
        public const string PluginName = "garriTra.Plugins.ExportImagePres";

        /// <summary>
        /// 发布方
        /// </summary>
        public const string PluginPublisher = "lorneRix";

        /// <summary>
        /// 插件版本号
        /// </summary>
        public const string PluginVersion = "1.0.0";

        /// <summary>
        /// 插件描述
        /// </summary>
        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";

        /// <summary>
        /// 插件版权
        /// </summary>
        public const string PluginCopyright = @"Copyright © 2016-2019 Contoso Studio";

        /// <summary>
        /// 插件唯一Id(GUID)
        /// </summary>
        public const string PluginIdentifier = "cbf47864-6ae8-434f-a06d-ddac18b45cff";
    }
}
