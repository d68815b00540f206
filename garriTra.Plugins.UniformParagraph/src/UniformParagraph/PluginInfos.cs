namespace garriTra.Plugins.UniformParagraph
{
    public class PluginInfos
    {
        #region Constant values

        /// <summary>
        /// Equals the Id string returned by Plugin, so the two must change together.
        /// </summary>
        public const string PluginName = "garriTra.Plugins.UniformParagraph";

        public const string PluginPublisher = "lorneRix";

        public const string PluginVersion = "1.0.0";

        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";

        public const string PluginCopyright = "Copyright © 2016-2019 Northwind Studio";
        #endregion Constant values

        #region Other values

        public const string PluginIdentifier = "b2447d9c-3a8e-467b-9eac-11e3f3de01c2";

        #endregion Other values
    }
}
