/*
 * Fixed identity constants for this plugin. Plugin.Id returns PluginName, so changing that
 * constant changes the id the plugin reports to the host.
 */
namespace garriTra.Plugins.JoinImages
{
    public class PluginInfos
    {
        public const string PluginName = "garriTra.Plugins.JoinImages";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";
        public const string PluginCopyright = "Copyright © 2016-2019 Sample Works";
        public const string PluginIdentifier = "0905d139-10df-442a-ad63-7ece783e5441";
    }
}
