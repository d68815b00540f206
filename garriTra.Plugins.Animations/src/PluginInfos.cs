namespace garriTra.Plugins.Animations
{
    /// <summary>
    /// Constants for the plugin. Name and Version pass PluginName and PluginVersion to the host.
    /// </summary>
    public class PluginInfos
    {
        public const string PluginName = "garriTra.Plugins.Animations";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "2.0.4";
        public const string PluginDescription = "lorneRix，让PPT设计简单起来！";
        public const string PluginCopyRight = "Copyright © 2017 Example Software Co., Ltd.";
        public const string PluginIndentifier = "b697a31a-f617-435e-88b0-9b29c2d43767";
    }

}
