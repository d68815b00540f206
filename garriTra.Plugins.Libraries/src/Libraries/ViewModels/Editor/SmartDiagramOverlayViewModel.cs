/*
 * Backs an overlay with one async command that resolves SmartDiagramEditorManager from the
 * MvvmCross container and awaits ShowEditorWindow.
 */
namespace garriTra.Plugins.Libraries.ViewModels.Editor
{
    using MvvmCross;
    using MvvmCross.Commands;
    using MvvmCross.ViewModels;
    using System.Threading.Tasks;

    public class SmartDiagramOverlayViewModel : MvxViewModel
    {
        private IMvxCommand showSmartDiagramEditorCommand;
        /// <summary>
        /// Built once and cached; with no can-execute check and concurrency disallowed, it is
        /// disabled only while a show is still running.
        /// </summary>
        public IMvxCommand ShowSmartDiagramEditorCommand =>
            this.showSmartDiagramEditorCommand ?? (this.showSmartDiagramEditorCommand =
                new MvxAsyncCommand(
                    this.ShowSmartDiagramEditorWindow, null, false));

        private async Task ShowSmartDiagramEditorWindow()
        {
            await Mvx.IoCProvider.Resolve<SmartDiagramEditorManager>()
                .ShowEditorWindow();
        }
    }
}
