/*
 * Window layout that hosts LibrariesFlowViewModel and is created with LibrariesLayoutKind.Flow.
 */
namespace garriTra.Plugins.Libraries.ViewModels
{
    public class FlowLibrariesLayout : WindowLibrariesLayout<LibrariesFlowViewModel>
    {
        public FlowLibrariesLayout() : base(LibrariesLayoutKind.Flow)
        {
        }
    }
}
