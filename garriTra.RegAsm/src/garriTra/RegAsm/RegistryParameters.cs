using System;
using System.Collections.Generic;
using garriTra.Core;

namespace garriTra.RegAsm;

/// <summary>
/// Immutable settings for one registration run: file paths, privilege, shim mode, add-in identity
/// and the COM classes to register.
/// </summary>
public class RegistryParameters {
    /// <summary>
    /// Default file names, used when no explicit path is given for the assembly, the log or the 32-
    /// and 64-bit loaders.
    /// </summary>
    public const string DefaultAssemblyFileName = "garriTra.dll";
    public const string DefaultRegistratorLogFileName = "registrator.log";
    public const string DefaultAdxLoader32FileName = "adxloader.dll";
    public const string DefaultAdxLoader64FileName = "adxloader64.dll";
    private readonly ComPrivilege privilege;// 利用权限
    private readonly bool isShim;
    private readonly string assemblyFilePath;
    private readonly string loaderX86FilePath;
    private readonly string loaderX64FilePath;
    private readonly string logFilePath;
    private readonly ComAttribute attribute;
    private readonly List<ComDetail> details;

    public RegistryParameters(string assemblyFilePath, string loaderX86FilePath, string loaderX64FilePath, string logFilePath, ComPrivilege privilege, bool isShim, ComAttribute attribute, List<ComDetail> details) {
        this.assemblyFilePath = assemblyFilePath;
        this.loaderX86FilePath = loaderX86FilePath;
        this.loaderX64FilePath = loaderX64FilePath;
        this.privilege = privilege;
        this.isShim = isShim;
        this.attribute = attribute;
        this.details = details;
        this.logFilePath = logFilePath;
    }
    /// <summary>
    /// 权限
    /// </summary>
    public ComPrivilege Privilege {
        get {
            return privilege;
        }
    }
    /// <summary>
    /// non com property, only for .net framework com dll
    /// </summary>
    public bool IsShim {
        get {
            return isShim;
        }
    }
    /// <summary>
    /// com dll path
    /// </summary>
    public string AssemblyFilePath {
        get {
            return assemblyFilePath;
        }
    }
    /// <summary>
    /// com 32位
    /// </summary>
    public string LoaderX86FilePath {
        get {
            return loaderX86FilePath;
        }
    }
    /// <summary>
    /// com 64位
    /// </summary>
    public string LoaderX64FilePath {
        get {
            return loaderX64FilePath;
        }
    }

    public string LogFilePath {
        get {
            return this.logFilePath;
        }
    }

    /// <summary>
    /// com add-in 属性
    /// </summary>
    public ComAttribute Attribute {
        get {
            return attribute;
        }
    }
    /// <summary>
    /// com attribute packages
    /// </summary>
    public List<ComDetail> Details {
        // The list itself is returned, so any change a caller makes to it also appears in these
        // parameters.
        get {
            return details;
        }
    }

    /// <summary>
    /// detail description of com add-in.
    /// </summary>
    internal static List<ComDetail> BuidDetails() {
        // Only the entry class is flagged true; the control host is registered as a secondary
        // class. Both use the same version, assembly name and CLR runtime v4.0.30319.
        ComDetail entry = new ComDetail(true, "garriTra.Public", "2B92539D-351A-44C2-858A-BF50963536A8", "garriTra.ThisAddin",
            "6.2.1.1", CommonRegistry.AssemblyFullName, "v4.0.30319");
        ComDetail viewControlHost = new ComDetail(false, "garriTra.ControlHost.Public", "F44673EC-AA1A-42F5-BE55-DC21B3436E4C",
            "garriTra.Views.ControlHost",
            "6.2.1.1", CommonRegistry.AssemblyFullName, "v4.0.30319");
        return new List<ComDetail> { entry, viewControlHost };
    }
    /// <summary>
    /// com add-in description
    /// </summary>
    internal static ComAttribute BuildAttribute() {
        // The id "garriTra.Public" is the same as the entry class ProdId, so the add-in registry
        // entry points at that class.
        return new ComAttribute("garriTra.Public", "lorneRix Tools", "lorneRix, Make PowerPoint Design Easy!");
    }
}
