/*
 * Defines plugin 221, whose one ribbon button opens the matrix layout window through the MvvmCross
 * navigation service. The button's label and image come from static resources. Terminate closes
 * those windows.
 */
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using MvvmCross;
using Microsoft.Office.Core;
using garriTra.Plugins.MatrixLayout.ViewModels;
using garriTra.Themes.Extensions.Mvx.Navigation;
using MvvmCross.Navigation;

namespace garriTra.Plugins.MatrixLayout
{
    [garriTra.Models.Plugin.Plugin(221)]
    // ReSharper disable once UnusedMember.Global
    public class Plugin : IPlugin
    {
        public async Task Initialize()
        {
            // Nothing needs setting up, so Initialize completes at once.
            await Task.CompletedTask;
        }
        public async Task Terminate()
        {
            // Closes open matrix layout views on shutdown, so no window outlives the plugin.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<MatrixLayoutViewModel>();
        }

        // ReSharper disable once UnusedMember.Global
        public void RibbonButtonMatrixLayout_OnAction(IRibbonControl control)
        {
            // The navigation task is not awaited, so the ribbon callback returns before the window
            // is shown.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<MatrixLayoutViewModel>();
        }

        public System.Drawing.Bitmap RibbonButtonMatrixLayout_GetImage(IRibbonControl control) =>
            Properties.ResourcesEx.RibbonButtonMatrixLayout_Image;

        public string RibbonButtonMatrixLayout_GetLabel(IRibbonControl control) =>
            Properties.Resources.RibbonButtonMatrixLayout_Label;
        
    }
}
