/*
 * Constant metadata that names and describes the plugin; Plugin.Id returns PluginName as the
 * plugin's identifier.
 */
namespace garriTra.Plugins.DesignTools
{
    public class PluginInfos
    {
        public const string PluginName = "garriTra.Plugins.DesignTools";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";
        public const string PluginCopyright = "Copyright © 2016-2019 Example Software Co., Ltd.";
        public const string PluginIdentifier = "7de9fc84-c82b-4e28-adaf-35fa19853345";
    }
}
