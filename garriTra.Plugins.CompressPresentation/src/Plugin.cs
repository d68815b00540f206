/*
 * Adds a compress-presentation window to the host's ribbon. Initialize sets the flag that the
 * visibility callback reports, the button action resolves the MvvmCross navigation service to open
 * CompressPresentationViewModel, and Terminate closes every open instance of it.
 */
using garriTra.Models.Plugin;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Plugin;
using garriTra.Plugins.CompressPresentation.ViewModels;
using garriTra.Theme.Extensions.Mvx.Navigation;
using Microsoft.Office.Core;

namespace garriTra.Plugins.CompressPresentation
{
    public class Plugin : IPlugin
    {
        /// <summary>
        /// Stays false until Initialize runs, so the ribbon button is hidden before then.
        /// </summary>
        private bool _enabled;

        public string Id => PluginInfos.PluginName;

        public void Initialize()
        {
            _enabled = true;
        }

        public void Terminate()
        {
            var navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            // The close runs asynchronously, and Terminate returns without waiting for it.
            navigationService.CloseAll<CompressPresentationViewModel>().ConfigureAwait(false);
        }

        public bool RibbonButtonCompressPresentation_GetVisible(IRibbonControl control)
        {
            return _enabled;
        }

        public void RibbonButtonCompressPresentation_OnAction(IRibbonControl control)
        {
            var navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            navigationService.Navigate<CompressPresentationViewModel>();
        }

        public void RibbonButtonCompressPresentation_Image_OnAction(IRibbonControl control)
        {

        }
    }
}
