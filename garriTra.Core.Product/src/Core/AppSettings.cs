using System.Configuration;

namespace garriTra.Core
{
    /// <summary>
    /// Settings of the core paths, kept in the registry.
    /// </summary>
    [SettingsProvider(typeof(RegistrySettingsProvider))]
    public sealed class AppSettings : ApplicationSettingsBase
    {
        private static readonly AppSettings defaultInstance = (AppSettings)Synchronized(new AppSettings());

        public static AppSettings Default => defaultInstance;

        /// <summary>
        /// Empty means the default temp folder.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string TempPath
        {
            get => (string)this["TempPath"];
            set => this["TempPath"] = value;
        }
    }
}
