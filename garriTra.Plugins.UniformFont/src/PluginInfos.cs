/*
 * Holds the plugin's metadata as compile-time constants; Plugin.Id returns PluginName, so changing
 * that constant changes the identity the plugin reports.
 */
namespace garriTra.Plugins.UniformFont
{
    public class PluginInfos
    {
        public const string PluginName = "garriTra.Plugins.UniformFont";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";
        public const string PluginCopyright = "Copyright © 2016-2019 Contoso Studio";
        public const string PluginIdentifier = "e62378d0-08db-4fa4-babd-cc5d0214c9e0";
    }
}
