/*
 * Names eleven check kinds, numbered 0 to 10 in declaration order.
 */
namespace garriTra.Toolbox.Models
{
    public enum CheckKind
    {
        ApiNetwork,
        ComAddIn,
        Network,
        DotNetFramework,
        Encryption,
        InstallDirectory,
        MicrosoftOffice,
        RegAsm,
        TrustAddIn,
        Windows,
        WindowsManagementInstrumentation
    }
}
