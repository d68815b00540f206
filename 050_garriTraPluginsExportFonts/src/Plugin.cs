using garriTra.Models;
using garriTra.Models.Plugin;
using garriTra.Plugins.ExportFonts.ViewModels;
using garriTra.Theme.Extensions.Mvx.Navigation;
using MvvmCross;
using MvvmCross.Navigation;
using System.Threading.Tasks;

using Microsoft.Office.Core;


namespace garriTra.Plugins.ExportFonts
{
    /// <summary>
    /// Plug-in entry point whose ribbon button is hidden until Initialize runs.
    /// </summary>
    public class Plugin : IPlugin
    {
        public string Id => "garriTra.Plugins.ExportFonts";

        private bool Enabled = false;

        public void Initialize()
        {
            Enabled = true;
        }

        public void Terminate()
        {
            // The close task is not awaited, so Terminate returns before open export windows have
            // closed.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<ExportFontsViewModel>().ConfigureAwait(false);
        }

        #region Ribbon Events

        /// <summary>
        /// Ribbon visibility callback; returns false until Initialize has set Enabled.
        /// </summary>
        public bool RibbonButtonExportFonts_GetVisible(IRibbonControl control)
        {
            return Enabled;
        }

        public void RibbonButtonExportFonts_OnAction(IRibbonControl control)
        {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ExportFontsViewModel>();
        }

        #endregion
    }
}
