/*
 * Exposes the ScaleTime plug-in's strings and ribbon image as static properties. Each property
 * looks up its entry by its own name in one shared resource manager. Setting Culture changes which
 * localized entry every later lookup returns.
 */
namespace garriTra.Plugins.ScaleTime.Properties
{
    /// <summary>
    /// The plug-in's string and image table (Resources.resx).
    /// </summary>
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// The manager is built on first use and then reused; its base name picks the embedded
        /// table that every property below reads.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("garriTra.Plugins.ScaleTime.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// Left null, lookups use the thread's current UI culture.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// nameof makes each property name the resource key, so renaming a property changes which
        /// entry it reads.
        /// </summary>
        public static string RibbonButtonScaleTime_Label => ResourceManager.GetString(nameof(RibbonButtonScaleTime_Label), Culture);

        /// <summary>
        /// An entry that is not a Bitmap throws InvalidCastException here.
        /// </summary>
        public static System.Drawing.Bitmap RibbonButtonScaleTime_Image => (System.Drawing.Bitmap)ResourceManager.GetObject(nameof(RibbonButtonScaleTime_Image), Culture);

        public static string Message_Optimizing_presentation => ResourceManager.GetString(nameof(Message_Optimizing_presentation), Culture);

        public static string Message_Preparing_time_optimizer => ResourceManager.GetString(nameof(Message_Preparing_time_optimizer), Culture);

        public static string Message_Please_wait => ResourceManager.GetString(nameof(Message_Please_wait), Culture);

        public static string ScaleTime_RatioHeader => ResourceManager.GetString(nameof(ScaleTime_RatioHeader), Culture);

        public static string ScaleTime_SourceHeader => ResourceManager.GetString(nameof(ScaleTime_SourceHeader), Culture);

        public static string ScaleTime_PreviewHeader => ResourceManager.GetString(nameof(ScaleTime_PreviewHeader), Culture);

        public static string ScaleTime_Apply => ResourceManager.GetString(nameof(ScaleTime_Apply), Culture);
    }
}
