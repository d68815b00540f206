namespace garriTra.Plugins.CompressPresentation
{
    /// <summary>
    /// Values the add-in publishes to the host as its name, version, publisher and identifier.
    /// </summary>
    public class PluginInfos
    {
        /// <summary>
        /// Set plugin name.
        /// </summary>
        public const string PluginName = "garriTra.Plugins.CompressPresentation";
        /// <summary>
        /// Set publisher name
        /// </summary>
        public const string PluginPublisher = "lorneRix";
        /// <summary>
        /// Plugin version.
        /// The version can only be numbers and "."
        /// </summary>
        public const string PluginVersion = "1.0.0";
        /// <summary>
        /// Plugin description.
        /// </summary>
        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";
        /// <summary>
        /// Copyright info.
        /// </summary>
        public const string PluginCopyright = "Copyright © 2016-2019 Sample Software Co., Ltd.";
        /// <summary>
        /// Don't change this value!
        /// </summary>
        public const string PluginIdentifier = "849efc0c-3268-4aa3-a54b-875bd0c5f37a";
    }
}
