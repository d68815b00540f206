namespace garriTra.Plugins.ExportVideo.Properties {
    
    
    /// <summary>
    /// The export choices kept between sessions: the last video settings (JSON) and whether the
    /// folder is opened after the export.
    /// </summary>
    [global::System.Configuration.SettingsProvider(typeof(global::garriTra.Core.RegistrySettingsProvider))]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized gives the single shared instance thread-safe access.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// User scoped, so each user keeps their own value, saved through the provider named on the
        /// class.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ExportVideoSettings {
            get {
                // The key must match the property name, since settings are looked up by that name.
                return ((string)(this["ExportVideoSettings"]));
            }
            set {
                this["ExportVideoSettings"] = value;
            }
        }
        
        /// <summary>
        /// Defaults to true, so the folder opens after each export until the user turns it off.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsOpenExplorerAfterExportVideo {
            get {
                return ((bool)(this["IsOpenExplorerAfterExportVideo"]));
            }
            set {
                this["IsOpenExplorerAfterExportVideo"] = value;
            }
        }
    }
}
