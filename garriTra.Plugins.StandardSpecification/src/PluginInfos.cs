/*
 * Holds the plugin's identity and descriptive text as compile-time constants. PluginName and
 * PluginVersion carry the same strings as Plugin.Name and Plugin.Version.
 */
namespace garriTra.Plugins.StandardSpecification
{
    public class PluginInfos
    {
        public const string PluginName = "garriTra.Plugins.StandardSpecification";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "2.0.4";
        public const string PluginDescription = "lorneRix，让PPT设计简单起来！";
        public const string PluginCopyRight = "Copyright © 2017 Example Studio";
        public const string PluginIndentifier =
            "498B3180-E21D-46C7-96B1-4EB10040058F";
    }
}
