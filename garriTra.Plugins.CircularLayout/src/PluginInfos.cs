/*
 * Holds compile-time metadata constants for the plugin; PluginName has the same value as the Id
 * that Plugin returns.
 */
namespace garriTra.Plugins.CircularLayout
{
    public class PluginInfos
    {

        public const string PluginName = "garriTra.Plugins.CircularLayout";

        public const string PluginPublisher = "lorneRix";

        public const string PluginVersion = "1.0.0";

        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";

        public const string PluginCopyright = "Copyright © 2016-2019 Northwind Studio";

        /// <summary>
        /// Being const, this value is copied into any assembly that references it at compile time.
        /// </summary>
        public const string PluginIdentifier = "1bba1007-86bf-467e-8517-8544ef7fdc67";
    }
}
