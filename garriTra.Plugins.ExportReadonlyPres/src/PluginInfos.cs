/*
 * Fixed metadata strings that describe the plugin.
 */
namespace garriTra.Plugins.ExportReadonlyPres
{
    public class PluginInfos
    {
        /// <summary>
        /// Plugin.Id returns this value, so changing it also changes the identifier the plugin
        /// reports.
        /// </summary>
        public const string PluginName = "garriTra.Plugins.ExportReadonlyPres";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";
        public const string PluginCopyright = "Copyright © 2016-2019 成都艾斯莱德网络科技有限公司";
        public const string PluginIdentifier = "d7b7b89e-9215-4ac0-bb0a-47162272f2b8";
    }
}
