namespace garriTra.Plugins.SmartSelect
{
    /// <summary>
    /// Identity strings for the plugin; PluginName matches Plugin.Id.
    /// </summary>
    public class PluginInfos
    {
        public const string PluginName = "garriTra.Plugins.SmartSelect";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";
        public const string PluginCopyright = "Copyright © 2016-2019 Example Software Co., Ltd.";
        public const string PluginIdentifier = "91c064f4-a9b4-4bb9-be15-dfed78d9d6c5";
    }
}
