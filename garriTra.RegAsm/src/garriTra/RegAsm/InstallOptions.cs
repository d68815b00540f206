using System;

namespace garriTra.RegAsm;

/// <summary>
/// Options of an install run. By default the add-in class is loaded through the x86/x64 loaders
/// (shim); NoShim registers it with mscoree.dll like every other class.
/// </summary>
[Flags]
public enum InstallOptions {
    None = 0,
    NoShim = 1
}
