/*
 * Holds compile-time constants describing the plugin. Plugin reads the identifier and version from
 * here for its Id and Version properties.
 */
namespace garriTra.Plugins.PictureLibrary
{
    public class PluginInfos
    {
        public const string PluginName = "garriTra.Plugins.PictureLibrary";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix，让PPT设计简单起来！";
        public const string PluginCopyright = "Copyright © 2016-2018 成都艾斯莱德网络科技有限公司";
        public const string PluginIndentifier = "e05053cb-d96e-4c28-85df-d82d3724d68f";
    }
}
