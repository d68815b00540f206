/*
 * Plugs an export-fonts feature into the host's plugin system and ties one Office ribbon button to
 * it. Initialize enables the button, and clicking the button navigates to ExportFontsViewModel
 * through the MvvmCross navigation service. Terminate closes every open instance of that view
 * model.
 */
using garriTra.Models.Plugin;
using garriTra.Plugins.ExportFonts.ViewModels;
using garriTra.Themes.Extensions.Mvx.Navigation;
using MvvmCross;
using MvvmCross.Navigation;
using System.Threading.Tasks;

using Microsoft.Office.Core;


namespace garriTra.Plugins.ExportFonts
{
    [Plugin(515)]
    public class Plugin : IPlugin
    {
        public string Id => "garriTra.Plugins.ExportFonts";

        /// <summary>
        /// Starts false, so GetVisible hides the button until Initialize has run; nothing shown
        /// here resets it.
        /// </summary>
        private bool Enabled = false;

        public async Task Initialize()
        {
            Enabled = true;
            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<ExportFontsViewModel>();
        }

        #region Ribbon Events

        public bool RibbonButtonExportFonts_GetVisible(IRibbonControl control)
        {
            return Enabled;
        }

        public void RibbonButtonExportFonts_OnAction(IRibbonControl control)
        {
            // The navigation task is not awaited, so this ribbon callback returns at once.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ExportFontsViewModel>();
        }

        public System.Drawing.Bitmap RibbonButtonExportFonts_GetImage(IRibbonControl control) =>
            Properties.Resources.RibbonButtonExportFonts_Image;

        public string RibbonButtonExportFonts_GetLabel(IRibbonControl control) =>
            Properties.Resources.RibbonButtonExportFonts_Label;

        #endregion
    }
}
