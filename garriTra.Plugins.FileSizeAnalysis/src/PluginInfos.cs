/*
 * Holds the plugin's fixed metadata as compile-time constants; Plugin reads its identifier and
 * version from here.
 */
namespace garriTra.Plugins.FileSizeAnalysis
{
    public class PluginInfos
    {
        public const string PluginName = "garriTra.Plugins.FileSizeAnalysis";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix，让PPT设计简单起来！";
        public const string PluginCopyright = "Copyright © 2016-2018 示例软件有限公司";
        /// <summary>
        /// Returned as Plugin.Id.
        /// </summary>
        public const string PluginIndentifier = "c2d237dd-9d9d-4a30-8986-6913021ccaad";
    }
}
