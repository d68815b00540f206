/*
 * Hooks a ribbon button up to the scale-time window through MvvmCross navigation. The button
 * reports itself visible only after Initialize has run, and Terminate closes any scale-time view
 * models still open.
 */
using Microsoft.Office.Core;
using MvvmCross;
using MvvmCross.Navigation;
using garriTra.Models.Plugin;
using garriTra.Plugins.ScaleTime.ViewModels;
using garriTra.Theme.Extensions.Mvx.Navigation;

namespace garriTra.Plugins.ScaleTime
{
    public class Plugin : IPlugin
    {
        /// <summary>
        /// Visibility flag read by the ribbon callback; it stays false until Initialize sets it.
        /// </summary>
        private bool mark;

        public string Id => "garriTra.Plugins.ScaleTime";

        public void Initialize()
        {

            mark = true;
        }

        public void Terminate()
        {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<ScaleTimeViewModel>().ConfigureAwait(false);
        }

        public bool RibbonButtonScaleTime_GetVisible(IRibbonControl control)
        {
            return mark;
        }

        public void RibbonButtonScaleTime_OnAction(IRibbonControl control)
        {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ScaleTimeViewModel>();
        }
    }
}
