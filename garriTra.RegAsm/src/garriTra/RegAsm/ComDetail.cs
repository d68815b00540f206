/*
 * Holds the registration data for one COM class: ProgId, braced class id, class name, version,
 * assembly name and runtime version. A flag marks whether this class is the add-in's entry class.
 * Values are set once in the constructor and only read afterwards.
 */
using System;

namespace garriTra.RegAsm;

/// <summary>
/// package a com attributes to a class.
/// </summary>
public class ComDetail {
    private readonly bool isEntry;
    private readonly string prodId;
    private readonly string classId;
    private readonly string className;
    private readonly string version;
    private readonly string assemblyName;
    private readonly string runtimeVersion;

    public ComDetail(bool isEntry, string prodId, string guid, string className, string version, string assemblyName, string runtimeVersion) {
        this.isEntry = isEntry;
        this.prodId = prodId;
        // Callers pass the GUID without braces, and it is stored in the braced registry form, e.g.
        // "abc" becomes "{abc}"; a GUID that already has braces would get a second pair.
        this.classId = "{" + guid + "}";
        this.version = version;
        this.className = className;
        this.assemblyName = assemblyName;
        this.runtimeVersion = runtimeVersion;
    }
    /// <summary>
    /// 是否是入口
    /// </summary>
    public bool IsEntry {
        get {
            return isEntry;
        }
    }

    public string ProdId {
        get {
            return prodId;
        }
    }

    public string ClassId {
        get {
            return classId;
        }
    }

    public string ClassName {
        get {
            return className;
        }
    }

    public string Version {
        get {
            return version;
        }
    }

    public string AssemblyName {
        get {
            return this.assemblyName;
        }
    }

    public string RuntimeVersion {
        get {
            return this.runtimeVersion;
        }
    }
}
