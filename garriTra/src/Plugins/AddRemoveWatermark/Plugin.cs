/*
 * Connects a ribbon button to the watermark dialog. The button's callbacks take its image and
 * label from resources. Pressing it asks the MvvmCross navigation service, resolved from the IoC
 * container, to open AddRemoveWatermarkViewModel. Initialize has no work to do, while Terminate
 * closes every open instance of that view model so the dialogs do not stay open past the plugin.
 */
using garriTra.Models.Plugin;
using garriTra.Plugins.AddRemoveWatermark.ViewModels;
using garriTra.Themes.Extensions.Mvx.Navigation;
using MvvmCross;
using System;
using System.Threading.Tasks;

namespace garriTra.Plugins.AddRemoveWatermark
{
    [garriTra.Models.Plugin.Plugin(229)]
    public class Plugin : IPlugin
    {
        public async Task Initialize()
        {
            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            await Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().CloseAll<AddRemoveWatermarkViewModel>();
        }

        /// <summary>
        /// Navigate is called without awaiting its task, so the ribbon callback returns before the
        /// dialog is shown.
        /// </summary>
        public void RibbonButtonAddRemoveWatermark_OnAction(Microsoft.Office.Core.IRibbonControl a)
        {
            Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate<AddRemoveWatermarkViewModel>();
        }

        public System.Drawing.Bitmap RibbonButtonAddRemoveWatermark_GetImage(Microsoft.Office.Core.IRibbonControl control) =>
            Properties.ResourcesEx.RibbonButtonAddRemoveWatermark_Image;

        public string RibbonButtonAddRemoveWatermark_GetLabel(Microsoft.Office.Core.IRibbonControl control) =>
            Properties.Resources.RibbonButtonAddRemoveWatermark_Label;
    }
}
