/*
 * Constant metadata for the plugin; PluginIndentifier and PluginVersion equal the Id and Version
 * returned by Plugin, so they must be changed together.
 */
namespace garriTra.Plugins.AnimationSequence
{
    public class PluginInfos
    {
        public const string PluginName = "garriTra.Plugins.AnimationSequence";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix，让PPT设计简单起来！";
        public const string PluginCopyright = "Copyright © 2016-2018 Example Software Co., Ltd.";
        public const string PluginIndentifier = "907165b5-ddb7-46b4-8f78-0ce56ea50a2e";
    }
}
