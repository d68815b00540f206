namespace garriTra.Plugins.DesignTools.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.1.0.0")]
    [global::System.Configuration.SettingsProviderAttribute(typeof(global::garriTra.Helpers.SettingsHelper.LocalSettingsProvider))]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string TaskPaneUiSettings {
            get {
                return ((string)(this["TaskPaneUiSettings"]));
            }
            set {
                this["TaskPaneUiSettings"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string TaskPaneUserSettings {
            get {
                return ((string)(this["TaskPaneUserSettings"]));
            }
            set {
                this["TaskPaneUserSettings"] = value;
            }
        }
    }
}
