/*
 * Connects the presentation rating feature to the host. Initialize makes the ribbon button
 * visible. A click on the button navigates to PresentationRatingViewModel through the MvvmCross
 * navigation service. Terminate closes every open instance of that view model.
 */
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Themes.Extensions.Mvx.Navigation;
using garriTra.Plugins.PresentationRating.ViewModels;
using Microsoft.Office.Core;
using MvvmCross;

namespace garriTra.Plugins.PresentationRating
{
    [Plugin(570)]
    public class Plugin : IPlugin
    {
        private bool m_Visible;
        public string Id => PluginInfos.PluginName;

        public async Task Initialize()
        {
            m_Visible = true;
            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            // The close task is discarded rather than awaited, so Terminate completes without
            // waiting for the windows to close.
            _ = Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().CloseAll<PresentationRatingViewModel>().ConfigureAwait(false);
            await Task.CompletedTask;
        }

        /// <summary>
        /// Ribbon visibility callback. It returns false until Initialize has set m_Visible.
        /// </summary>
        public bool RibbonButtonPresentationRating_GetVisible(IRibbonControl control)
        {
            return m_Visible;
        }

        public void RibbonButtonPresentationRating_OnAction(IRibbonControl control)
        {
            // The navigation task is not awaited, so the ribbon callback returns at once.
            Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate<PresentationRatingViewModel>();
        }
    }
}
