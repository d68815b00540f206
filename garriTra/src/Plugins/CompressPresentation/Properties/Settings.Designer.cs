namespace garriTra.Plugins.CompressPresentation.Properties {
    
    
    [global::System.Configuration.SettingsProviderAttribute(typeof(global::garriTra.Core.RegistrySettingsProvider))]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The checked kinds and the image settings, as JSON.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CompressPresentation {
            get {
                return ((string)(this["CompressPresentation"]));
            }
            set {
                this["CompressPresentation"] = value;
            }
        }
    }
}
