/*
 * Names and a GUID for the add-in class: the ProgId evaluates to "garriTra.Public".
 */
namespace garriTra.Core
{
    public static class ThisAddinRegistry
    {
        public const string ClassName = CommonRegistry.Namespace + ".ThisAddin";
        public const string ProgId = CommonRegistry.Namespace + CommonRegistry.Extension;
        public const string Guid = "2B92539D-351A-44C2-858A-BF50963536A8";
    }
}
