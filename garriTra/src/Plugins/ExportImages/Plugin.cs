/*
 * Connects the export-images dialog to the Office ribbon. Initialize sets a loaded flag, which the
 * visibility callback returns, so the button shows only after it has run. Each click asks the
 * MvvmCross navigation service to open a new ExportImagesViewModel. Label and image come from the
 * plugin's resources.
 */
#region

using garriTra.Models.Plugin;
using garriTra.Plugins.ExportImages.ViewModels;
using garriTra.Themes.Extensions.Mvx.Navigation;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using Microsoft.Office.Core;

#endregion

namespace garriTra.Plugins.ExportImages
{
    [Plugin(511)]
    public class Plugin : IPlugin
    {
        #region Fields

        private bool _loaded;

        #endregion

        #region Public Properties

        /// <summary>
        /// Same text as PluginInfos.PluginName, kept as a separate literal.
        /// </summary>
        public string Id => "garriTra.Plugins.ExportImages";

        #endregion

        #region Public Methods

        public async Task Initialize()
        {
            _loaded = true;
            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            // Closes any open export dialogs.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<ExportImagesViewModel>();
        }

        #endregion

        #region Control Event Handlers

        public void RibbonButtonExportImages_OnAction(IRibbonControl control)
        {
            // Navigate is not awaited, so the handler returns while the dialog opens.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ExportImagesViewModel>();
        }

        public bool RibbonButtonExportImages_GetVisible(IRibbonControl control)
        {
            return _loaded;
        }

        public System.Drawing.Bitmap RibbonButtonExportImages_GetImage(IRibbonControl control) =>
            Properties.Resources.RibbonButtonExportImages_Image;

        public string RibbonButtonExportImages_GetLabel(IRibbonControl control) =>
            Properties.Resources.RibbonButtonExportImages_Label;

        #endregion
    }
}
