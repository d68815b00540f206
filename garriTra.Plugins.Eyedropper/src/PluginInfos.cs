namespace garriTra.Plugins.Eyedropper
{
    public class PluginInfos
    {
        /// <summary>
        /// Id returns this name, so renaming it changes the identity the host sees.
        /// </summary>
        public const string PluginName = "garriTra.Plugins.Eyedropper";

        public const string PluginPublisher = "lorneRix";

        public const string PluginVersion = "1.0.0";

        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";

        public const string PluginCopyright = "Copyright © 2016-2019 Example Network Technology Co., Ltd.";

        public const string PluginIdentifier = "2efc07e5-2596-47f0-b2ef-d7246cfcf03c";
    }
}
