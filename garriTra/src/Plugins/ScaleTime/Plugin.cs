/*
 * Hooks the ScaleTime window into the plugin lifecycle and ribbon. The ribbon callbacks supply the
 * button's image and label from resources and open the window through MvvmCross navigation.
 * Termination closes the open ScaleTime views.
 */
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Plugins.ScaleTime.ViewModels;
using garriTra.Themes.Extensions.Mvx.Navigation;
using MvvmCross;
using MvvmCross.Navigation;
namespace garriTra.Plugins.ScaleTime {
    [Plugin( 422 )]
    public class Plugin : IPlugin {
        public async Task Initialize() => await Task.CompletedTask;
        /// <summary>
        /// The navigation service is resolved at call time, so the IoC container must still be
        /// available when Terminate runs.
        /// </summary>
        public async Task Terminate() => await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<ScaleTimeViewModel>();
        public void RibbonButtonScaleTime_OnAction( Microsoft.Office.Core.IRibbonControl control ) => Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ScaleTimeViewModel>();
        public System.Drawing.Bitmap RibbonButtonScaleTime_GetImage( Microsoft.Office.Core.IRibbonControl control ) => Properties.Resources.RibbonButtonScaleTime_Image;
        public string RibbonButtonScaleTime_GetLabel( Microsoft.Office.Core.IRibbonControl control ) => Properties.Resources.RibbonButtonScaleTime_Label;
    }
}
