namespace garriTra.RegAsm;

/// <summary>
/// 注册权限: CU 写入当前用户 (HKCU), LM 写入本机 (HKLM, 需管理员权限)
/// </summary>
public enum ComPrivilege {
    CU,
    LM
}
