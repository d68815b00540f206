/*
 * Adds a ribbon button that opens the file analytics view through the MvvmCross navigation
 * service, and closes every open instance of that view when the plugin terminates. Initialization
 * only completes, and the ribbon callbacks read the button's image and label from the resources.
 */
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Plugins.FileAnalytics.ViewModels;
using garriTra.Themes.Extensions.Mvx.Navigation;
using Microsoft.Office.Core;
using MvvmCross;
using MvvmCross.Navigation;

namespace garriTra.Plugins.FileAnalytics
{
    [Plugin(540)]
    public class Plugin : IPlugin
    {
        public async Task Initialize()
        {
            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<FileAnalyticsViewModel>();
        }

        public void RibbonButtonFileAnalytics_OnAction(IRibbonControl control)
        {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<FileAnalyticsViewModel>();
        }

        public System.Drawing.Bitmap RibbonButtonFileAnalytics_GetImage(IRibbonControl control) =>
            Properties.Resources.RibbonButtonFileAnalytics_Image;

        public string RibbonButtonFileAnalytics_GetLabel(IRibbonControl control) =>
            Properties.Resources.RibbonButtonFileAnalytics_Label;
    }
}
