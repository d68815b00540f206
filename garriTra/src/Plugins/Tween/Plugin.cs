/*
 * Hooks a ribbon button to the tween window. Clicking the button resolves the MvvmCross navigation
 * service from the IoC container and navigates to TweenViewModel. The button's image and label
 * come from resource classes. Terminating the plugin closes every open TweenViewModel.
 */
using System.Threading.Tasks;
using Microsoft.Office.Core;
using MvvmCross;
using garriTra.Models.Plugin;
using garriTra.Plugins.Tween.ViewModels;
using garriTra.Plugins.Tween.Views;
using garriTra.Plugins.Tween.Models;
using garriTra.Themes.Extensions.Mvx;
using garriTra.Themes.Extensions.Mvx.Navigation;

namespace garriTra.Plugins.Tween
{
    [garriTra.Models.Plugin.Plugin(410)]
    public class Plugin : IPlugin
    {
        public async Task Initialize()
        {
            // Nothing needs setting up; awaiting an already-completed task keeps the async
            // signature.
            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            // Closing here means no tween window outlives the plugin.
            await Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().CloseAll<TweenViewModel>();
        }

        public void RibbonButtonTween_OnAction(IRibbonControl control)
        {
            Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate<TweenViewModel>();
        }

        public System.Drawing.Bitmap RibbonButtonTween_GetImage(IRibbonControl control) =>
            Properties.ResourcesEx.RibbonButtonTween_Image;

        public string RibbonButtonTween_GetLabel(IRibbonControl control) =>
            Properties.Resources.RibbonButtonTween_Label;
    }
}
