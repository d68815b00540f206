/*
 * Holds fixed metadata strings for the plugin as compile-time constants.
 */
namespace garriTra.Plugins.FileAnalytics
{
    public class PluginInfos
    {
        public const string PluginName = "garriTra.Plugins.FileAnalytics";
        public const string PluginPublisher = "lorneRix";
        /// <summary>
        /// Plugin.Version returns its own literal rather than this constant, so the two are set
        /// separately.
        /// </summary>
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix，让PPT设计简单起来！";
        public const string PluginCopyright = "Copyright © 2016-2018 示例软件有限公司";
        public const string PluginIndentifier = "c2d237dd-9d9d-4a30-8986-6913021ccaad";
    }
}
