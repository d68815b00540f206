using garriTra.Models.Plugin;

namespace garriTra.Plugins.UniformGuides
{
    public class PluginInfos
    {
        /// <summary>
        /// Plugin.Id repeats this value as its own literal, so changing one leaves the other
        /// unchanged.
        /// </summary>
        public const string PluginName = "garriTra.Plugins.UniformGuides";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";
        public const string PluginCopyright = "Copyright © 2016-2019 Example Software Co., Ltd.";

        public const string PluginIdentifier = "215e9e05-9f0d-4f27-a237-b25ea110b76f";
    }
}
