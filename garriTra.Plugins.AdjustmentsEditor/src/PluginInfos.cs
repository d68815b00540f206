/*
 * Holds string constants that describe the plugin to its host; PluginName carries the same text
 * that Plugin returns as its Id.
 */
namespace garriTra.Plugins.AdjustmentsEditor
{
    public class PluginInfos
    {
        public const string PluginName = "garriTra.Plugins.AdjustmentsEditor";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";
        public const string PluginCopyright = "Copyright © 2016-2019 Contoso Studio Ltd.";
        public const string PluginIdentifier = "36fb2821-71c8-443d-bec8-fdeaa3cbdcda";
    }
}
