namespace garriTra.Plugins.ExportFonts
{
    public class PluginInfos
    {
        public const string PluginName = "garriTra.Plugins.ExportFonts";

        public const string PluginPublisher = "lorneRix";

        public const string PluginVersion = "1.0.0";

        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";

        public const string PluginCopyright = "Copyright © 2016-2019 Example Corp.";

        /// <summary>
        /// Kept as a literal string; nothing in this class parses or checks it.
        /// </summary>
        public const string PluginIdentifier = "6c5b6bd0-08b3-49e9-9b63-384307443d14";
    }
}
