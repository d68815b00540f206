/*
 * Window layout that hosts LibrariesFullViewModel and is created with LibrariesLayoutKind.Full.
 */
namespace garriTra.Plugins.Libraries.ViewModels
{
    public class FullLibrariesLayout : WindowLibrariesLayout<LibrariesFullViewModel>
    {
        public FullLibrariesLayout() : base(LibrariesLayoutKind.Full)
        {
        }
    }
}
