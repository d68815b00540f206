// 由 ResourcesEx.resx 生成的强类型资源类; 键与属性同名
namespace garriTra.Client.Core.Browser.Properties;

/// <summary>
/// The same generated pattern as Resources, for the names of the engine kinds and package mirror
/// kinds. Each key joins a kind's name and one of its members, such as EngineKind_WebView2.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public class ResourcesEx {

    private static global::System.Resources.ResourceManager resourceMan;

    /// <summary>
    /// Kept apart from Resources.Culture, so the two classes can be set to different languages.
    /// </summary>
    private static global::System.Globalization.CultureInfo resourceCulture;

    internal ResourcesEx() {
    }

    public static global::System.Resources.ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                // The Ex suffix in the base name selects a separate embedded resource, so a key
                // here is never found through Resources.ResourceManager.
                resourceMan = new global::System.Resources.ResourceManager("garriTra.Client.Core.Browser.Properties.ResourcesEx", typeof(ResourcesEx).Assembly);
            }
            return resourceMan;
        }
    }

    public static global::System.Globalization.CultureInfo Culture {
        get {
            return resourceCulture;
        }
        set {
            // Applies to every property below; null returns lookups to the thread's current UI
            // culture.
            resourceCulture = value;
        }
    }

    public static string EngineKind_CefSharp {
        get {
            return ResourceManager.GetString("EngineKind_CefSharp", resourceCulture);
        }
    }

    public static string EngineKind_DotNetBrowser {
        get {
            return ResourceManager.GetString("EngineKind_DotNetBrowser", resourceCulture);
        }
    }

    public static string EngineKind_WebView2 {
        get {
            return ResourceManager.GetString("EngineKind_WebView2", resourceCulture);
        }
    }

    /// <summary>
    /// Each mirror key follows the PackageMirrorKind_ pattern of its neighbours and is looked up
    /// the same way, returning null when it is missing.
    /// </summary>
    public static string PackageMirrorKind_Gitee {
        get {
            return ResourceManager.GetString("PackageMirrorKind_Gitee", resourceCulture);
        }
    }

    public static string PackageMirrorKind_HuaweiCloud {
        get {
            return ResourceManager.GetString("PackageMirrorKind_HuaweiCloud", resourceCulture);
        }
    }

    public static string PackageMirrorKind_NuGet {
        get {
            return ResourceManager.GetString("PackageMirrorKind_NuGet", resourceCulture);
        }
    }

    public static string PackageMirrorKind_TencentCloud {
        get {
            return ResourceManager.GetString("PackageMirrorKind_TencentCloud", resourceCulture);
        }
    }
}
