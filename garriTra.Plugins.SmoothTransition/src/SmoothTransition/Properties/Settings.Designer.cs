namespace garriTra.Plugins.SmoothTransition.Properties {
    
    
    [global::System.Configuration.SettingsProviderAttribute(typeof(global::garriTra.Helpers.SettingsHelper.LocalSettingsProvider))]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.7.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SmoothTransitionSettings {
            get {
                return ((string)(this["SmoothTransitionSettings"]));
            }
            set {
                this["SmoothTransitionSettings"] = value;
            }
        }
    }
}
