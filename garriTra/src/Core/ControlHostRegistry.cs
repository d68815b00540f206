/*
 * Names and a GUID for the control host: the ProgId evaluates to "garriTra.ControlHost.Public" and
 * the class name to "garriTra.Views.ControlHost".
 */
namespace garriTra.Core
{
    public static class ControlHostRegistry
    {
        public const string ClassName = CommonRegistry.Namespace + ".Views.ControlHost";
        public const string ProgId = CommonRegistry.Namespace + ".ControlHost" + CommonRegistry.Extension;
        public const string Guid = "F44673EC-AA1A-42F5-BE55-DC21B3436E4C";
    }
}
