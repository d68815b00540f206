namespace garriTra.Plugins.SmartDiagramLibrary
{
    /// <summary>
    /// Descriptive constants for the plugin. Name, version and identifier must match what Plugin
    /// reports.
    /// </summary>
    public class PluginInfos
    {
        public const string PluginName = "garriTra.Plugins.SmartDiagramLibrary";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix，让PPT设计简单起来！";
        public const string PluginCopyright = "Copyright © 2016-2018 Example Software Co., Ltd.";
        public const string PluginIndentifier = "cbfbdfd9-69e3-442c-892a-339b1f8f6cbe";
    }
}
