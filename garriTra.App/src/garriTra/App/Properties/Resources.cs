namespace garriTra.App.Properties
{
    /// <summary>
    /// The start window's string table (Resources.resx): the menus' icons (path data), looked up by
    /// name as MenuKind_{kind}_Icon, and its messages.
    /// </summary>
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("garriTra.App.Properties.Resources", typeof(Resources).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string Error_NoApplicationDetected => ResourceManager.GetString(nameof(Error_NoApplicationDetected), Culture);
    }
}
