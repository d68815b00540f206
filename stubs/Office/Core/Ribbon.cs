// Stand-in for Office.Core (part of the Office interop assemblies): the ribbon interfaces, as this
// tree uses them.
namespace Microsoft.Office.Core
{
    public interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
        string Tag { get; }
    }

    public interface IRibbonUI
    {
        void Invalidate();
        void InvalidateControl(string ControlID);
        void InvalidateControlMso(string ControlID);
        void ActivateTab(string ControlID);
        void ActivateTabMso(string ControlID);
        void ActivateTabQ(string ControlID, string Namespace);
    }

    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }
}
