namespace garriTra.Plugins.JoinImages.Properties {
    [global::System.Configuration.SettingsProviderAttribute(typeof(global::garriTra.Core.RegistrySettingsProvider))]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.5.0.0")]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string JoinImagesSetting {
            get {
                return ((string)(this["JoinImagesSetting"]));
            }
            set {
                this["JoinImagesSetting"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PatternWatermarkSettings {
            get {
                return ((string)(this["PatternWatermarkSettings"]));
            }
            set {
                this["PatternWatermarkSettings"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ImageWatermarkSettings {
            get {
                return ((string)(this["ImageWatermarkSettings"]));
            }
            set {
                this["ImageWatermarkSettings"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TextWatermarkSettings {
            get {
                return ((string)(this["TextWatermarkSettings"]));
            }
            set {
                this["TextWatermarkSettings"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string NoneWatermarkSettings {
            get {
                return ((string)(this["NoneWatermarkSettings"]));
            }
            set {
                this["NoneWatermarkSettings"] = value;
            }
        }
    }
}
