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
public class ResourcesEx {
    
    private static global::System.Resources.ResourceManager resourceMan;
    
    private static global::System.Globalization.CultureInfo resourceCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal ResourcesEx() {
    }
    
    /// <summary>
    ///   返回此类使用的缓存的 ResourceManager 实例。
    /// </summary>
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Resources.ResourceManager ResourceManager {
        get {
            if (object.ReferenceEquals(resourceMan, null)) {
                resourceMan = new global::System.Resources.ResourceManager("garriTra.Client.Core.Browser.Properties.ResourcesEx", Hinge.EwvZ9oZssu2(TypeResolver.EwvZ9oZssu2(typeof(ResourcesEx).TypeHandle, TypeResolver.IpkZWMI6DAW), Hinge.Left));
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

    public static string EngineKind_CefSharp {
        get {
            return ResourceLookup.EwvZ9oZssu2(GridHolder.EwvZ9oZssu2(GridHolder.GridThirteenth), StringLookup.EwvZ9oZssu2(unchecked(-103025046 + -199814984) ^ -302983654, StringLookup.M5XZ9BqlsVD), resourceCulture, ResourceLookup.H6aOVoM7Ojg);
        }
    }

    public static string EngineKind_DotNetBrowser {
        get {
            return ResourceLookup.EwvZ9oZssu2(GridHolder.EwvZ9oZssu2(GridHolder.GridThirteenth), StringLookup.EwvZ9oZssu2(-1654186511 << 3 ^ -348438806, StringLookup.M5XZ9BqlsVD), resourceCulture, ResourceLookup.H6aOVoM7Ojg);
        }
    }

    public static string EngineKind_WebView2 {
        get {
            return ResourceLookup.EwvZ9oZssu2(GridHolder.EwvZ9oZssu2(GridHolder.GridThirteenth), StringLookup.EwvZ9oZssu2(unchecked(1149482952 - 528762668) ^ 620536074, StringLookup.M5XZ9BqlsVD), resourceCulture, ResourceLookup.H6aOVoM7Ojg);
        }
    }

    public static string PackageMirrorKind_Gitee {
        get {
            return ResourceLookup.EwvZ9oZssu2(GridHolder.EwvZ9oZssu2(GridHolder.GridThirteenth), StringLookup.EwvZ9oZssu2(unchecked(1436847059 - 1051322643) ^ 385446656, StringLookup.M5XZ9BqlsVD), resourceCulture, ResourceLookup.H6aOVoM7Ojg);
        }
    }

    public static string PackageMirrorKind_HuaweiCloud {
        get {
            return ResourceLookup.EwvZ9oZssu2(GridHolder.EwvZ9oZssu2(GridHolder.GridThirteenth), StringLookup.EwvZ9oZssu2(1059622539 ^ 1059807097, StringLookup.M5XZ9BqlsVD), resourceCulture, ResourceLookup.H6aOVoM7Ojg);
        }
    }

    public static string PackageMirrorKind_NuGet {
        get {
            return ResourceLookup.EwvZ9oZssu2(GridHolder.EwvZ9oZssu2(GridHolder.GridThirteenth), StringLookup.EwvZ9oZssu2(unchecked(-(-1159182946)) ^ 1158965330, StringLookup.M5XZ9BqlsVD), resourceCulture, ResourceLookup.H6aOVoM7Ojg);
        }
    }

    public static string PackageMirrorKind_TencentCloud {
        get {
            return ResourceLookup.EwvZ9oZssu2(GridHolder.EwvZ9oZssu2(GridHolder.GridThirteenth), StringLookup.EwvZ9oZssu2(unchecked(1149482952 - 528762668) ^ 620536574, StringLookup.M5XZ9BqlsVD), resourceCulture, ResourceLookup.H6aOVoM7Ojg);
        }
    }
}

/// <summary>
/// ResourcesEx key
/// </summary>
/// <remarks>
/// ResourcesExKeys
/// </remarks>
public class ResourcesExKeys {
    
    public const string EngineKind_CefSharp = "EngineKind_CefSharp";
    
    public const string EngineKind_DotNetBrowser = "EngineKind_DotNetBrowser";
    
    public const string EngineKind_WebView2 = "EngineKind_WebView2";
    
    public const string PackageMirrorKind_Gitee = "PackageMirrorKind_Gitee";
    
    public const string PackageMirrorKind_HuaweiCloud = "PackageMirrorKind_HuaweiCloud";
    
    public const string PackageMirrorKind_NuGet = "PackageMirrorKind_NuGet";
    
    public const string PackageMirrorKind_TencentCloud = "PackageMirrorKind_TencentCloud";
}

/// <summary>
/// Resources key
/// </summary>
/// <remarks>
/// ResourcesKeys
/// </remarks>
public class ResourcesKeys {
    
    public const string EngineSettings_DownloadBootstrapper = "EngineSettings_DownloadBootstrapper";
    
    public const string EngineSettings_DownloadEngine = "EngineSettings_DownloadEngine";
    
    public const string EngineSettings_DownloadingEngine = "EngineSettings_DownloadingEngine";
    
    public const string EngineSettings_DownloadOffline = "EngineSettings_DownloadOffline";
    
    public const string EngineSettings_DownloadPackage = "EngineSettings_DownloadPackage";
    
    public const string EngineSettings_EngineInvalid = "EngineSettings_EngineInvalid";
    
    public const string EngineSettings_EngineKernel = "EngineSettings_EngineKernel";
    
    public const string EngineSettings_EngineStatus = "EngineSettings_EngineStatus";
    
    public const string EngineSettings_EngineValid = "EngineSettings_EngineValid";
    
    public const string EngineSettings_ValidateEngine = "EngineSettings_ValidateEngine";
    
    public const string Settings_Engine = "Settings_Engine";
}
