/*
 * Links the matrix-crop dialog to the ribbon: the image and label callbacks read their values from
 * the project resources, and the button callback opens the dialog through the navigation service
 * resolved from MvvmCross's container.
 */
using garriTra.Plugins.MatrixCrop.ViewModels;
using MvvmCross;
using MvvmCross.Navigation;
using System;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Themes.Extensions.Mvx.Navigation;

namespace garriTra.Plugins.MatrixCrop
{
    [Plugin(222)]
    public class Plugin : garriTra.Models.Plugin.IPlugin
    {
        public async Task Initialize()
        {
            // Nothing to set up; this only completes the task.
            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            // Closes every open MatrixCropViewModel window on shutdown, so none stays open after
            // the plugin ends.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<garriTra.Plugins.MatrixCrop.ViewModels.MatrixCropViewModel>();
        }

        public void RibbonButtonMatrixCrop_OnAction(Microsoft.Office.Core.IRibbonControl control)
        {
            // The Navigate task is not awaited, so the ribbon callback returns at once while the
            // dialog opens, and any failure stays on that task instead of reaching the callback.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<MatrixCropViewModel>();
        }

        public System.Drawing.Bitmap RibbonButtonMatrixCrop_GetImage(Microsoft.Office.Core.IRibbonControl control) =>
            Properties.Resources.RibbonButtonMatrixCrop_Image;

        public string RibbonButtonMatrixCrop_GetLabel(Microsoft.Office.Core.IRibbonControl control) =>
            Properties.Resources.RibbonButtonMatrixCrop_Label;
    }
}
