/*
 * Adds an eyedropper entry to the PowerPoint ribbon and opens the eyedropper dialog through the
 * MvvmCross navigation service. The button stays hidden until Initialize runs, and Terminate
 * closes any eyedropper dialogs still open.
 */
using Microsoft.Office.Core;
using MvvmCross;
using MvvmCross.Navigation;
using garriTra.Models.Plugin;
using garriTra.Theme.Extensions.Mvx.Navigation;
using garriTra.Plugins.Eyedropper.ViewModels;

namespace garriTra.Plugins.Eyedropper
{
    public class Plugin : IPlugin
    {
        public string Id => PluginInfos.PluginName;


        /// <summary>
        /// Starts false, so the ribbon button is hidden until Initialize sets it to true.
        /// </summary>
        private bool _hasNavigateToEditor;
        public void Initialize()
        {
            _hasNavigateToEditor = true;
        }


        public void Terminate()
        {
            // Closes every open EyedropperViewModel, because each button click may have opened
            // one.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<EyedropperViewModel>().ConfigureAwait(false);
        }


        public bool RibbonButtonEyedropper_GetVisible(IRibbonControl control) => _hasNavigateToEditor;

        public void RibbonButtonEyedropper_OnAction(IRibbonControl control)
        {
            // Navigates to a new eyedropper dialog on every click.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<EyedropperViewModel>();
        }
    }
}
