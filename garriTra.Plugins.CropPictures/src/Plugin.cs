/*
 * Plugin entry point that shows the crop button on the ribbon and opens or closes the crop dialog
 * through the MvvmCross navigation service. The button stays hidden until Initialize sets the flag
 * that visibility reads.
 */
using Microsoft.Office.Core;
using MvvmCross;
using MvvmCross.Commands;
using garriTra.Models.Plugin;
using garriTra.Theme.Extensions.Mvx.Navigation;
using garriTra.Plugins.CropPictures.ViewModels;
using MvvmCross.Navigation;

namespace garriTra.Plugins.CropPictures
{
    public class Plugin : IPlugin
    {
        private bool _isEnabled;

        public string Id => "garriTra.Plugins.CropPictures";

        public void Initialize()
        {
            _isEnabled = true;
        }

        public void Terminate()
        {
            // Closes every open crop dialog view model when the plugin shuts down.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<CropPicturesViewModel>();
        }

        public bool RibbonButtonCropPictures_GetVisible(IRibbonControl control)
        {
            return _isEnabled;
        }

        public void RibbonButtonCropPictures_OnAction(IRibbonControl control)
        {
            // navigate to view model
            Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                .Navigate<CropPicturesViewModel>();
        }
    }
}
