/*
 * Serves the UniformParagraph plug-in's localized strings and ribbon image as static properties,
 * each using its own property name as the lookup key. All lookups share one ResourceManager, built
 * on first use. Culture, when set, picks the language of every lookup; when null, the current UI
 * culture is used.
 */
namespace garriTra.Plugins.UniformParagraph.Properties
{
    /// <summary>
    /// The plug-in's string and image table (Resources.resx).
    /// </summary>
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// The base name must match the full name of the embedded table. If it does not, every
        /// lookup throws MissingManifestResourceException.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("garriTra.Plugins.UniformParagraph.Properties.Resources", typeof(Resources).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string RibbonButtonUniformParagraph_Label => ResourceManager.GetString(nameof(RibbonButtonUniformParagraph_Label), Culture);

        /// <summary>
        /// The cast assumes the stored entry is a Bitmap. A key with no entry gives null instead.
        /// </summary>
        public static System.Drawing.Bitmap RibbonButtonUniformParagraph_Image => (System.Drawing.Bitmap)ResourceManager.GetObject(nameof(RibbonButtonUniformParagraph_Image), Culture);

        public static string UniformParagraph_SpaceWithinHeader => ResourceManager.GetString(nameof(UniformParagraph_SpaceWithinHeader), Culture);

        public static string UniformParagraph_SpaceBeforeHeader => ResourceManager.GetString(nameof(UniformParagraph_SpaceBeforeHeader), Culture);

        public static string UniformParagraph_SpaceAfterHeader => ResourceManager.GetString(nameof(UniformParagraph_SpaceAfterHeader), Culture);

        public static string UniformParagraph_Apply => ResourceManager.GetString(nameof(UniformParagraph_Apply), Culture);
    }
}
