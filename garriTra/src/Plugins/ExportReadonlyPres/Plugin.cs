/*
 * Connects a ribbon button to a window. Clicking the button asks the MvvmCross navigation service
 * to open ExportReadonlyPresentationViewModel, and the button's image and label come from the
 * plugin's resources. Terminate closes every open instance of that view model.
 */
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Plugins.ExportReadonlyPres.ViewModels;
using garriTra.Themes.Extensions.Mvx.Navigation;
using Microsoft.Office.Core;
using MvvmCross;
using MvvmCross.Navigation;

namespace garriTra.Plugins.ExportReadonlyPres
{
    [Plugin(513)]
    public class Plugin : IPlugin
    {
        private const int Index = 513;

        public async Task Initialize()
        {
            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            // The navigation service is resolved from the IoC container at call time, so it must
            // be registered before Terminate runs.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<ExportReadonlyPresentationViewModel>();
        }

        public void RibbonButtonExportReadonlyPresentation_OnAction(IRibbonControl control)
        {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ExportReadonlyPresentationViewModel>();
        }

        public System.Drawing.Bitmap RibbonButtonExportReadonlyPresentation_GetImage(IRibbonControl control) =>
            Properties.Resources.RibbonButtonExportReadonlyPresentation_Image;

        public string RibbonButtonExportReadonlyPresentation_GetLabel(IRibbonControl control) =>
            Properties.Resources.RibbonButtonExportReadonlyPresentation_Label;
    }
}
