/*
 * Holds the plugin's descriptive metadata as compile-time constants, so they can be used where
 * constant expressions are required; PluginName equals the Id string that Plugin reports.
 */
namespace garriTra.Plugins.ScaleTime
{
    public class PluginInfos
    {
        public const string PluginName = "garriTra.Plugins.ScaleTime";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";
        public const string PluginCopyright = "Copyright © 2016-2019 Example Software Co.";
        public const string PluginIdentifier = "fef23a01-39db-4339-b2b3-f2df506aa8ee";
    }
}
