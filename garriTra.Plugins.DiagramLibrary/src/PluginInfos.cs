/*
 * Holds compile-time metadata constants for the plugin; Plugin reads the identifier and version
 * from here.
 */
namespace garriTra.Plugins.DiagramLibrary
{
    public class PluginInfos
    {
        #region Constants

        public const string PluginName = "garriTra.Plugins.DiagramLibrary";

        public const string PluginPublisher = "lorneRix";

        public const string PluginVersion = "1.0.0";

        public const string PluginDescription = "lorneRix，让PPT设计简单起来！";

        public const string PluginCopyright = "Copyright © 2016-2018 Example Network Technology Co., Ltd.";

        /// <summary>
        /// Plugin.Id returns this value, so changing it changes the plugin's identity.
        /// </summary>
        public const string PluginIndentifier = "398a60cc-9328-4ddd-9f69-f1ac321d77b6";

        #endregion
    }
}
