namespace garriTra.Plugins.ExportFonts.Properties
{
    /// <summary>
    /// The plug-in's string and image table (Resources.resx).
    /// </summary>
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("garriTra.Plugins.ExportFonts.Properties.Resources", typeof(Resources).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string RibbonButtonExportFonts_Label => ResourceManager.GetString(nameof(RibbonButtonExportFonts_Label), Culture);

        public static System.Drawing.Bitmap RibbonButtonExportFonts_Image => (System.Drawing.Bitmap)ResourceManager.GetObject(nameof(RibbonButtonExportFonts_Image), Culture);

        public static string ExportFonts_FontsHeader => ResourceManager.GetString(nameof(ExportFonts_FontsHeader), Culture);

        public static string ExportFonts_FolderHeader => ResourceManager.GetString(nameof(ExportFonts_FolderHeader), Culture);

        public static string ExportFonts_UseFriendlyName => ResourceManager.GetString(nameof(ExportFonts_UseFriendlyName), Culture);

        public static string ExportFonts_Export => ResourceManager.GetString(nameof(ExportFonts_Export), Culture);
    }
}
