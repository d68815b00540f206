namespace garriTra.Plugins.CropPictures.Properties {
    using System.Configuration;
    using garriTra.Helpers.SettingsHelper;
    using garriTra.Plugins.CropPictures.Properties;
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.3.0.0")]
    [global::System.Configuration.SettingsProviderAttribute(typeof(LocalSettingsProvider))]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CropPicturesSettings {
            get {
                return ((string)(this["CropPicturesSettings"]));
            }
            set {
                this["CropPicturesSettings"] = value;
            }
        }
    }
}
