// Stand-in for Office.Core (part of the Office interop assemblies): the command bars (ExecuteMso and
// the Mso state queries), as this tree uses them.
namespace Microsoft.Office.Core
{
    public interface CommandBars
    {
        void ExecuteMso(string idMso);
        bool GetEnabledMso(string idMso);
        bool GetVisibleMso(string idMso);
        bool GetPressedMso(string idMso);
        string GetLabelMso(string idMso);
    }
}
