namespace garriTra.Plugins.ZoomIt
{
    /// <summary>
    /// Identity constants; PluginName doubles as the plugin Id, so changing it changes how the host
    /// identifies it.
    /// </summary>
    public class PluginInfos
    {
        public const string PluginName = "garriTra.Plugins.ZoomIt";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";
        public const string PluginCopyright = "Copyright © 2016-2019 Example Network Technology Co., Ltd.";
        public const string PluginIdentifier = "6dd6a5d6-abfa-4d2e-b900-42014345e799";
    }
}
