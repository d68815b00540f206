/*
 * Registers the join-images plugin and wires up its ribbon button. Clicking the button navigates
 * to the join-images view model, and the button's image and label come from resources. Initialize
 * does no work, while Terminate asks the navigation service to close every open join-images view
 * model.
 */
using System;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Plugins.JoinImages.ViewModels;
using garriTra.Themes.Extensions.Mvx.Navigation;
using Microsoft.Office.Core;
using MvvmCross;
using MvvmCross.Navigation;

namespace garriTra.Plugins.JoinImages;

[Plugin(520)]
public class Plugin : IPlugin
{
    public async Task Initialize()
    {
        await Task.CompletedTask;
    }

    public async Task Terminate()
    {
        // Any join-images windows still open when the plugin shuts down are closed here.
        await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<JoinImagesViewModel>();
    }

    public void RibbonButtonJoinImages_OnAction(IRibbonControl control)
    {
        Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<JoinImagesViewModel>();
    }

    public System.Drawing.Bitmap RibbonButtonJoinImages_GetImage(IRibbonControl control) =>
        Properties.ResourcesEx.RibbonButtonJoinImages_Image;

    public string RibbonButtonJoinImages_GetLabel(IRibbonControl control) =>
        Properties.Resources.RibbonButtonJoinImages_Label;
}
