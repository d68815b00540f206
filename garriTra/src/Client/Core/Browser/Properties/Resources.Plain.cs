// 由 Resources.resx 生成的强类型资源类; 键与属性同名
namespace garriTra.Client.Core.Browser.Properties;

/// <summary>
/// Strongly typed access to the browser engine settings strings. Each property looks up the key of
/// the same name through one shared ResourceManager, using the Culture override when it is set.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public class Resources {

    /// <summary>
    /// Created on first use of ResourceManager and kept for the life of the process.
    /// </summary>
    private static global::System.Resources.ResourceManager resourceMan;

    /// <summary>
    /// While null, GetString uses the current UI culture of the calling thread.
    /// </summary>
    private static global::System.Globalization.CultureInfo resourceCulture;

    internal Resources() {
    }

    public static global::System.Resources.ResourceManager ResourceManager {
        get {
            // The base name must match the embedded resource's manifest name, or every lookup
            // below finds nothing.
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new global::System.Resources.ResourceManager("garriTra.Client.Core.Browser.Properties.Resources", typeof(Resources).Assembly);
            }
            return resourceMan;
        }
    }

    public static global::System.Globalization.CultureInfo Culture {
        get {
            return resourceCulture;
        }
        set {
            // The override is static, so setting it changes the language of every string of this
            // class on every thread.
            resourceCulture = value;
        }
    }

    public static string EngineSettings_DownloadBootstrapper {
        get {
            // ResourceManager falls back from the specific culture to the neutral resources and
            // returns null when no resource set has the key.
            return ResourceManager.GetString("EngineSettings_DownloadBootstrapper", resourceCulture);
        }
    }

    public static string EngineSettings_DownloadEngine {
        get {
            return ResourceManager.GetString("EngineSettings_DownloadEngine", resourceCulture);
        }
    }

    public static string EngineSettings_DownloadingEngine {
        get {
            return ResourceManager.GetString("EngineSettings_DownloadingEngine", resourceCulture);
        }
    }

    public static string EngineSettings_DownloadOffline {
        get {
            return ResourceManager.GetString("EngineSettings_DownloadOffline", resourceCulture);
        }
    }

    public static string EngineSettings_DownloadPackage {
        get {
            return ResourceManager.GetString("EngineSettings_DownloadPackage", resourceCulture);
        }
    }

    public static string EngineSettings_EngineInvalid {
        get {
            return ResourceManager.GetString("EngineSettings_EngineInvalid", resourceCulture);
        }
    }

    public static string EngineSettings_EngineKernel {
        get {
            return ResourceManager.GetString("EngineSettings_EngineKernel", resourceCulture);
        }
    }

    public static string EngineSettings_EngineStatus {
        get {
            return ResourceManager.GetString("EngineSettings_EngineStatus", resourceCulture);
        }
    }

    public static string EngineSettings_EngineValid {
        get {
            return ResourceManager.GetString("EngineSettings_EngineValid", resourceCulture);
        }
    }

    public static string EngineSettings_ValidateEngine {
        get {
            return ResourceManager.GetString("EngineSettings_ValidateEngine", resourceCulture);
        }
    }

    /// <summary>
    /// Read through the same fallback chain as the EngineSettings_ strings above.
    /// </summary>
    public static string Settings_Engine {
        get {
            return ResourceManager.GetString("Settings_Engine", resourceCulture);
        }
    }
}
