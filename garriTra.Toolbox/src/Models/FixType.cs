/*
 * Names each kind of check the toolbox runs; every FixItemInfo subclass returns one of these from
 * CheckFixType, and DataContract marks the enum for serialization.
 */
using System.Runtime.Serialization;

namespace garriTra.Toolbox.Models
{
    [DataContract]
    public enum FixType
    {
        DotNetFramework,
        VisualStudioToolsForOffice,
        VisualCPlusPlus2010,
        Network,
        ApiNetwork,
        MicrosoftOffice,
        Windows,
        ComAddIn,
        TrustAddIn,
        InstallDirectory,
        Encryption,
        WindowsManagementInstrumentation,
        RegAsm,
        RegAsmAdmin
    }
}
