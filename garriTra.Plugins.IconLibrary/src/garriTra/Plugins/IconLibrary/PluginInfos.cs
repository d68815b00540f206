namespace garriTra.Plugins.IconLibrary
{
    /// <summary>
    /// Constant metadata; PluginVersion and PluginIndentifier must stay equal to Plugin.Version and
    /// Plugin.Id.
    /// </summary>
    public class PluginInfos
    {
        /// <summary>
        /// 插件名称
        /// </summary>
        public const string PluginName = "garriTra.Plugins.IconLibrary";
        /// <summary>
        /// 插件释出者
        /// </summary>
        public const string PluginPublisher = "lorneRix";
        /// <summary>
        /// 插件版本
        /// </summary>
        public const string PluginVersion = "1.0.0";
        /// <summary>
        /// 插件描述
        /// </summary>
        public const string PluginDescription = "lorneRix，让PPT设计简单起来！";
        /// <summary>
        /// 版权信息
        /// </summary>
        public const string PluginCopyright = "Copyright © 2016-2018 示例软件公司";
        /// <summary>
        /// 插件唯一标识符
        /// </summary>
        public const string PluginIndentifier = "3807ec75-7fde-4b18-9cca-a14286af4eee";
    }
}
