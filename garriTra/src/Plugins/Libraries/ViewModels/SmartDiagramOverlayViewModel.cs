/*
 * Exposes a lazily created async command that, when run, resolves the smart diagram editor manager
 * from the MvvmCross container and awaits its request to open the editor window.
 */
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.Libraries.ViewModels
{
    public class SmartDiagramOverlayViewModel : MvxViewModel
    {
        private IMvxCommand _showSmartDiagramEditorCommand = null;

        /// <summary>
        /// Command to show the smart diagram editor.
        /// </summary>
        public IMvxCommand ShowSmartDiagramEditorCommand
        {
            get
            {
                // Built on first read and cached, so every binding gets the same command instance.
                return _showSmartDiagramEditorCommand ??= new MvxAsyncCommand(ShowSmartDiagramEditor);
            }
        }

        private async Task ShowSmartDiagramEditor()
        {
            // Resolved at each run, not at construction, so the manager only needs registering
            // before the command executes.
            var mgr = Mvx.IoCProvider.Resolve<SmartDiagramEditorManager>();
            await mgr.ShowEditorWindow();
        }
    }
}
