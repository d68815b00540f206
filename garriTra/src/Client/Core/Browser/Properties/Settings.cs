/*
 * Keeps the chosen browser engine as a user-scoped string. RegistrySettingsProvider stores it
 * under the "garriTra.Client" name, and Default is the one synchronized instance that every caller
 * shares.
 */
namespace garriTra.Client.Core.Browser.Properties;

/// <summary>
/// 浏览器设置；EngineKind holds the name of the chosen browser engine.
/// </summary>
[global::System.Configuration.SettingsProviderAttribute(typeof(garriTra.Core.RegistrySettingsProvider))]
[garriTra.Core.RegistrySettings("garriTra.Client")]
public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {

    /// <summary>
    /// Synchronized wraps the instance so that reads and writes of its values from several threads
    /// are serialized.
    /// </summary>
    private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

    public static Settings Default {
        get {
            return defaultInstance;
        }
    }

    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("")]
    public string EngineKind {
        get {
            return ((string)(this["EngineKind"]));
        }
        set {
            // Assigning only changes the in-memory value; it reaches the provider when Save is
            // called on the instance.
            this["EngineKind"] = value;
        }
    }
}
