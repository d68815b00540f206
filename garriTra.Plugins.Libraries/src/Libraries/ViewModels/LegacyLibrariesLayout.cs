/*
 * Window layout that hosts LibrariesLegacyViewModel and is created with
 * LibrariesLayoutKind.Legacy.
 */
namespace garriTra.Plugins.Libraries.ViewModels
{
    public class LegacyLibrariesLayout : WindowLibrariesLayout<LibrariesLegacyViewModel>
    {
        public LegacyLibrariesLayout() : base(LibrariesLayoutKind.Legacy)
        {
        }
    }
}
