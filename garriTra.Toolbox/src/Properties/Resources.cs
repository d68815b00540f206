/*
 * Serves the repair tool's text by looking each string up in the
 * "garriTra.Toolbox.Properties.Resources" resource set of this assembly. All properties share one
 * lazily created ResourceManager and the settable Culture, so every string read goes through the
 * same manager and language choice.
 */
namespace garriTra.Toolbox.Properties
{
    /// <summary>
    /// The repair tool's string table (Resources.resx).
    /// </summary>
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Built on first access and reused afterward; the base name must match the embedded
        /// resource's name, or lookups throw MissingManifestResourceException.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager =>
            resourceMan ??= new global::System.Resources.ResourceManager("garriTra.Toolbox.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// Left null, lookups use the current thread's UI culture; setting it changes the language
        /// of every property below.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture { get; set; }

        /// <summary>
        /// The key is the property's own name through nameof, so renaming a property changes the
        /// key it reads; a key absent from the resources yields null.
        /// </summary>
        public static string Toolbox_NoNetFramework => ResourceManager.GetString(nameof(Toolbox_NoNetFramework), Culture);

        public static string Toolbox_NoVSTO => ResourceManager.GetString(nameof(Toolbox_NoVSTO), Culture);

        public static string Toolbox_NoVCPlusPlus => ResourceManager.GetString(nameof(Toolbox_NoVCPlusPlus), Culture);

        public static string Toolbox_NetworkDestination => ResourceManager.GetString(nameof(Toolbox_NetworkDestination), Culture);

        public static string Toolbox_NetworkTimeout => ResourceManager.GetString(nameof(Toolbox_NetworkTimeout), Culture);

        public static string Toolbox_NetworkBadRoute => ResourceManager.GetString(nameof(Toolbox_NetworkBadRoute), Culture);

        /// <summary>{0} POWERPNT.exe 的路径, {1} 位数, {2} 版本</summary>
        public static string Toolbox_OfficeInfo => ResourceManager.GetString(nameof(Toolbox_OfficeInfo), Culture);

        public static string Toolbox_NoOffice => ResourceManager.GetString(nameof(Toolbox_NoOffice), Culture);

        /// <summary>{0} 系统名称, {1} 位数</summary>
        public static string Toolbox_WindowsInfo => ResourceManager.GetString(nameof(Toolbox_WindowsInfo), Culture);

        public static string Toolbox_WindowsInfoError => ResourceManager.GetString(nameof(Toolbox_WindowsInfoError), Culture);

        /// <summary>{0} 安装路径, {1} 版本</summary>
        public static string Toolbox_lorneRixInfo => ResourceManager.GetString(nameof(Toolbox_lorneRixInfo), Culture);

        public static string Toolbox_DownloadiSlide => ResourceManager.GetString(nameof(Toolbox_DownloadiSlide), Culture);

        public static string Toolbox_OnlyDomainUserNeed => ResourceManager.GetString(nameof(Toolbox_OnlyDomainUserNeed), Culture);
    }
}
