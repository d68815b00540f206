namespace garriTra.Plugins.UniformGuides.Properties {
    
    
    [global::System.Configuration.SettingsProviderAttribute(typeof(global::garriTra.Core.RegistrySettingsProvider))]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.3.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UniformGuidesSetting {
            get {
                return ((string)(this["UniformGuidesSetting"]));
            }
            set {
                this["UniformGuidesSetting"] = value;
            }
        }
    }
}
