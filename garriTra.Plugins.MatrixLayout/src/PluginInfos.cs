/*
 * Holds the plugin's fixed identity and descriptive strings as compile-time constants. PluginName
 * also supplies the Id that Plugin reports.
 */
namespace garriTra.Plugins.MatrixLayout
{
    public class PluginInfos
    {
        public const string PluginName = "garriTra.Plugins.MatrixLayout";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";
        public const string PluginCopyright = "Copyright © 2016-2019 Example Software Co., Ltd.";
        public const string PluginIdentifier = "b134bb4a-eb3f-4406-b5f8-d61d266bccb7";
    }
}
