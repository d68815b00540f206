/*
 * Holds one user-scoped string setting, TweenSettings, together with a single shared instance that
 * Default returns. Values are read and written through the settings provider named in the class
 * attribute.
 */
namespace garriTra.Plugins.Tween.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.5.0" +
        ".0")]
    [global::System.Configuration.SettingsProvider(typeof(global::garriTra.Core.RegistrySettingsProvider))]
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the instance so that access from several threads is serialized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TweenSettings {
            get {
                // The indexer key must match the property name, because the base class looks up
                // settings by that name. The stored object is then cast to string.
                return ((string)(this["TweenSettings"]));
            }
            set {
                this["TweenSettings"] = value;
            }
        }
    }
}
