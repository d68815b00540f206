namespace garriTra.Client.Core.Browser.Properties;


/// <summary>
/// Settings
/// </summary>
/// <remarks>
/// Settings
/// </remarks>
[global::System.Configuration.SettingsProviderAttribute(typeof(garriTra.Core.RegistrySettingsProvider))]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.5.0.0")]
[garriTra.Core.RegistrySettings("garriTra.Client")]
public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
    
    private static Settings defaultInstance = ((Settings)(SelfHolder42.EwvZ9oZssu2(new Settings(), SelfHolder42.Slot1)));
    
    /// <summary>
    /// Default
    /// </summary>
    public static Settings Default {
        get {
            return defaultInstance;
        }
    }
    
    /// <summary>
    /// EngineKind
    /// </summary>
    /// <remarks>
    /// EngineKind
    /// </remarks>
    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("")]
    public string EngineKind {
        get {
            return ((string)(SettingsReader.EwvZ9oZssu2(this, StringLookup.EwvZ9oZssu2(895977274 << 2 ^ -711078326, StringLookup.M5XZ9BqlsVD), SettingsReader.g4KOaFAR4sR)));
        }
        set {
            SettingsValueWriter.EwvZ9oZssu2(this, StringLookup.EwvZ9oZssu2(1844142380 ^ 1843966862, StringLookup.M5XZ9BqlsVD), value, SettingsValueWriter.YwdOaMqxB2L);
        }
    }
}
