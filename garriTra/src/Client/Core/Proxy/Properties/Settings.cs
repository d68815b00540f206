/*
 * Keeps the proxy choice as one user-scoped JSON string. RegistrySettingsProvider stores it under
 * the same "garriTra.Client" name as the browser settings, and callers share the synchronized
 * Default instance.
 */
namespace garriTra.Client.Core.Proxy.Properties
{
    /// <summary>
    /// 代理设置的存储；ProxySetting holds the proxy choice as JSON.
    /// </summary>
    [global::System.Configuration.SettingsProvider(typeof(global::garriTra.Core.RegistrySettingsProvider))]
    [garriTra.Core.RegistrySettings("garriTra.Client")]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// The wrapper returned by Synchronized serializes access, so the shared instance can be
        /// read and written from background threads.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ProxySetting
        {
            get
            {
                return ((string)(this["ProxySetting"]));
            }
            set
            {
                // Stores the whole serialized setting at once; the provider persists it only when
                // Save is called.
                this["ProxySetting"] = value;
            }
        }
    }
}
