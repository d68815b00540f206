/*
 * Adds a ribbon button that opens the crop-pictures window through the MvvmCross navigation
 * service, and supplies the button's image and label from the plugin's resources. Startup needs no
 * setup, and shutdown closes the crop windows.
 */
using System.Threading.Tasks;
using Microsoft.Office.Core;
using MvvmCross;
using MvvmCross.Navigation;
using garriTra.Plugins.CropPictures.ViewModels;
using garriTra.Models.Plugin;
using garriTra.Themes.Extensions.Mvx.Navigation;

namespace garriTra.Plugins.CropPictures;


[Plugin(225)]
public class Plugin : IPlugin
{
    public async Task Initialize()
    {
        // There is no setup work here; awaiting a completed task only satisfies the async
        // signature.
        await Task.CompletedTask;
    }

    public async Task Terminate()
    {
        // Closes any open crop windows when the plugin shuts down.
        await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<CropPicturesViewModel>();
    }

    public void RibbonButtonCropPictures_OnAction(IRibbonControl control)
    {
        Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<CropPicturesViewModel>();
    }

    /// <summary>
    /// The image and label come from two different resource classes.
    /// </summary>
    public System.Drawing.Bitmap RibbonButtonCropPictures_GetImage(IRibbonControl control) =>
        Properties.ResourcesEx.RibbonButtonCropPictures_Image;

    public string RibbonButtonCropPictures_GetLabel(IRibbonControl control) =>
        Properties.Resources.RibbonButtonCropPictures_Label;
}
