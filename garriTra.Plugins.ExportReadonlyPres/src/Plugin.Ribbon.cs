/*
 * Supplies the ribbon callbacks: the button's action opens the export dialog by navigating to its
 * view model, and its visibility follows the flag set in Initialize.
 */
using garriTra.Plugins.ExportReadonlyPres.ViewModels;
using MvvmCross;
using MvvmCross.Navigation;
using Microsoft.Office.Core;

namespace garriTra.Plugins.ExportReadonlyPres
{
    public partial class Plugin
    {
        public void RibbonButtonExportReadonlyPresentation_OnAction(IRibbonControl control)
        {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ExportReadonlyPresentationViewModel>();
        }

        public bool RibbonButtonExportReadonlyPresentation_GetVisible(IRibbonControl control)
        {
            return _visible;
        }
    }
}
