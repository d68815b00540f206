/*
 * Supplies the ZoomIt plug-in's ribbon label and image and the guide's title, checkbox and
 * completion texts from an embedded table. Each property passes its own name as the key. No value
 * is cached, so each read goes back to the manager and follows any later change to Culture.
 */
namespace garriTra.Plugins.ZoomIt.Properties
{
    /// <summary>
    /// The plug-in's string and image table (Resources.resx).
    /// </summary>
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("garriTra.Plugins.ZoomIt.Properties.Resources", typeof(Resources).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string RibbonButtonZoomIt_Label => ResourceManager.GetString(nameof(RibbonButtonZoomIt_Label), Culture);

        /// <summary>
        /// A key with no entry returns null, and the ribbon image callback passes that null on.
        /// </summary>
        public static System.Drawing.Bitmap RibbonButtonZoomIt_Image => (System.Drawing.Bitmap)ResourceManager.GetObject(nameof(RibbonButtonZoomIt_Image), Culture);

        public static string ZoomIt_Title => ResourceManager.GetString(nameof(ZoomIt_Title), Culture);

        public static string ZoomIt_DoNotShowNextTime => ResourceManager.GetString(nameof(ZoomIt_DoNotShowNextTime), Culture);

        public static string ZoomIt_Complete => ResourceManager.GetString(nameof(ZoomIt_Complete), Culture);
    }
}
