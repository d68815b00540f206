namespace garriTra.Client.Core.Browser.Properties;



/// <summary>
///   一个强类型的资源类，用于查找本地化的字符串等。
/// </summary>
// 此类是由 StronglyTypedResourceBuilder
// 类通过类似于 ResGen 或 Visual Studio 的工具自动生成的。
// 若要添加或移除成员，请编辑 .ResX 文件，然后重新运行 ResGen
// (以 /str 作为命令选项)，或重新生成 VS 项目。
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public class Resources {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal Resources() {
    }
    
    /// <summary>
    ///   返回此类使用的缓存的 ResourceManager 实例。
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Resources.ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new global::System.Resources.ResourceManager("garriTra.Client.Core.Browser.Properties.Resources", Hinge.EwvZ9oZssu2(TypeResolver.EwvZ9oZssu2(typeof(Resources).TypeHandle, TypeResolver.IpkZWMI6DAW), Hinge.Left));
            }
            return resourceMan;
        }
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Globalization.CultureInfo Culture {
        get {
            return resourceCulture;
        }
        set {
            resourceCulture = value;
        }
    }

    public static string EngineSettings_DownloadBootstrapper {
        get {
            return ResourceLookup.EwvZ9oZssu2(GridHolder.EwvZ9oZssu2(GridHolder.GridTwelfth), StringLookup.EwvZ9oZssu2(1994479658 ^ 1641408786 ^ 389513116, StringLookup.M5XZ9BqlsVD), resourceCulture, ResourceLookup.H6aOVoM7Ojg);
        }
    }

    public static string EngineSettings_DownloadEngine {
        get {
            return ResourceLookup.EwvZ9oZssu2(GridHolder.EwvZ9oZssu2(GridHolder.GridTwelfth), StringLookup.EwvZ9oZssu2(1657385292 ^ 347849393 ^ 1987165459, StringLookup.M5XZ9BqlsVD), resourceCulture, ResourceLookup.H6aOVoM7Ojg);
        }
    }

    public static string EngineSettings_DownloadingEngine {
        get {
            return ResourceLookup.EwvZ9oZssu2(GridHolder.EwvZ9oZssu2(GridHolder.GridTwelfth), StringLookup.EwvZ9oZssu2(642742033 ^ 642562109, StringLookup.M5XZ9BqlsVD), resourceCulture, ResourceLookup.H6aOVoM7Ojg);
        }
    }

    public static string EngineSettings_DownloadOffline {
        get {
            return ResourceLookup.EwvZ9oZssu2(GridHolder.EwvZ9oZssu2(GridHolder.GridTwelfth), StringLookup.EwvZ9oZssu2(-1105561036 ^ -376847375 ^ 1469085365, StringLookup.M5XZ9BqlsVD), resourceCulture, ResourceLookup.H6aOVoM7Ojg);
        }
    }

    public static string EngineSettings_DownloadPackage {
        get {
            return ResourceLookup.EwvZ9oZssu2(GridHolder.EwvZ9oZssu2(GridHolder.GridTwelfth), StringLookup.EwvZ9oZssu2(unchecked(-(1587248595)) ^ -1587065443, StringLookup.M5XZ9BqlsVD), resourceCulture, ResourceLookup.H6aOVoM7Ojg);
        }
    }

    public static string EngineSettings_EngineInvalid {
        get {
            return ResourceLookup.EwvZ9oZssu2(GridHolder.EwvZ9oZssu2(GridHolder.GridTwelfth), StringLookup.EwvZ9oZssu2(-1238681368 ^ -1238829288, StringLookup.M5XZ9BqlsVD), resourceCulture, ResourceLookup.H6aOVoM7Ojg);
        }
    }

    public static string EngineSettings_EngineKernel {
        get {
            return ResourceLookup.EwvZ9oZssu2(GridHolder.EwvZ9oZssu2(GridHolder.GridTwelfth), StringLookup.EwvZ9oZssu2(1059622539 ^ 1059806887, StringLookup.M5XZ9BqlsVD), resourceCulture, ResourceLookup.H6aOVoM7Ojg);
        }
    }

    public static string EngineSettings_EngineStatus {
        get {
            return ResourceLookup.EwvZ9oZssu2(GridHolder.EwvZ9oZssu2(GridHolder.GridTwelfth), StringLookup.EwvZ9oZssu2(1994479658 ^ 1641408786 ^ 389505374, StringLookup.M5XZ9BqlsVD), resourceCulture, ResourceLookup.H6aOVoM7Ojg);
        }
    }

    public static string EngineSettings_EngineValid {
        get {
            return ResourceLookup.EwvZ9oZssu2(GridHolder.EwvZ9oZssu2(GridHolder.GridTwelfth), StringLookup.EwvZ9oZssu2(-1723478133 ^ -1477151864 ^ 1051880611, StringLookup.M5XZ9BqlsVD), resourceCulture, ResourceLookup.H6aOVoM7Ojg);
        }
    }

    public static string EngineSettings_ValidateEngine {
        get {
            return ResourceLookup.EwvZ9oZssu2(GridHolder.EwvZ9oZssu2(GridHolder.GridTwelfth), StringLookup.EwvZ9oZssu2(579723367 ^ 579743935, StringLookup.M5XZ9BqlsVD), resourceCulture, ResourceLookup.H6aOVoM7Ojg);
        }
    }

    public static string Settings_Engine {
        get {
            return ResourceLookup.EwvZ9oZssu2(GridHolder.EwvZ9oZssu2(GridHolder.GridTwelfth), StringLookup.EwvZ9oZssu2(-1275047749 ^ -1274838611, StringLookup.M5XZ9BqlsVD), resourceCulture, ResourceLookup.H6aOVoM7Ojg);
        }
    }
}
