using System;

namespace garriTra.RegAsm;

/// <summary>
/// Options of an uninstall run; removal reads none yet.
/// </summary>
[Flags]
public enum UninstallOptions {
    None = 0
}
