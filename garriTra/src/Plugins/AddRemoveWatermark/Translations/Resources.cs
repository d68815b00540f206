/*
 * Supplies display texts for the watermark pages from the plug-in's string resources, mostly by
 * looking up an entry named after each property in the Properties.Resources.Culture culture.
 */
namespace garriTra.Plugins.AddRemoveWatermark.Translations
{
    /// <summary>
    /// Texts of the watermark pages, looked up in the plug-in's string table.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Because nameof supplies the key, renaming this property changes which entry is read, and
        /// a missing entry yields null.
        /// </summary>
        public static string AddingWatermarks => Properties.Resources.ResourceManager.GetString(nameof(AddingWatermarks), Properties.Resources.Culture);

        /// <summary>
        /// This reads a fixed generated entry, so its key does not follow the property name.
        /// </summary>
        public static string PleaseSelectShape => Properties.Resources.AddRemoveWatermark_SelectShapeFirst;
    }

    public static class TextHelper
    {
        public static string WatermarkDetecting => Properties.Resources.ResourceManager.GetString(nameof(WatermarkDetecting), Properties.Resources.Culture);

        public static string WatermarkDeleting => Properties.Resources.ResourceManager.GetString(nameof(WatermarkDeleting), Properties.Resources.Culture);

        public static string WatermarkDeleteTitle => Properties.Resources.ResourceManager.GetString(nameof(WatermarkDeleteTitle), Properties.Resources.Culture);
    }
}
