/*
 * Registers the join-images feature with the host and ties its ribbon button to the
 * JoinImagesViewModel window. The host is expected to call Initialize before the button's
 * visibility is read, and Terminate when shutting down.
 */
using garriTra.Theme.Core.Helpers;
using garriTra.Theme.Core.Resources.Languages;
using garriTra.Theme.Core.ViewModels;
using garriTra.Theme.Extensions.Mvx.Navigation;
using garriTra.Plugins.JoinImages.ViewModels;
using garriTra.Models.Plugin;

using Microsoft.Office.Core;

using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.JoinImages
{
    public class Plugin : IPlugin
    {
        /// <summary>
        /// False until Initialize runs, so the ribbon button stays hidden until then.
        /// </summary>
        private bool isEnabled;

        public string Id => PluginInfos.PluginName;

        public void Initialize()
        {
            isEnabled = true;
        }

        public void Terminate()
        {
            // Closes every open JoinImagesViewModel window, so none outlives the plugin.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<JoinImagesViewModel>();
        }

        public bool RibbonButtonJoinImages_GetVisible(IRibbonControl control)
        {
            return isEnabled;
        }

        public void RibbonButtonJoinImages_OnAction(IRibbonControl control)
        {
            // Each click asks the navigation service for a new JoinImagesViewModel.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<JoinImagesViewModel>();
        }
    }
}
