using System;

namespace garriTra.Core
{
    /// <summary>
    /// Product constants; the version comes from this assembly's own metadata.
    /// </summary>
    public static class ProductInfos
    {
        public const string Publisher = "lorneRix";
        public const string Name = "lorneRix Tools";
        /// <summary>
        /// Sent to the web service as the X-LORNERIX-PRODUCT header: the product's name.
        /// </summary>
        public const string Product = Name;
        public const string Description = "lorneRix, Make Presentation Design Easy!";
        public const string Website = "https://www.vendor.example";
        public const string Platform = "Windows";
        public static readonly Version Version;
        public static readonly string VersionString;
        public const string ApiBaseUrl = "https://public.vendor.example";
        public const string BrowserEngine = "DotNetBrowser";
        public const string ProductUrlOffline = "https://link.vendor.example/offline";

        /// <summary>
        /// The presentation opened with the welcome guide after an upgrade.
        /// </summary>
        public static string WelcomeTemplatePath => System.IO.Path.Combine(ProductPaths.AppDomainFolder, "Resources", "Welcome.pptx");

        /// <summary>
        /// Version is read once at type initialization, so VersionString always matches the loaded
        /// assembly.
        /// </summary>
        static ProductInfos()
        {
            Version = typeof(ProductInfos).Assembly.GetName().Version;
            VersionString = Version.ToString();
        }
    }
}
