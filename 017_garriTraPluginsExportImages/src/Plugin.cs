#region

using garriTra.Models.Plugin;
using garriTra.Plugins.ExportImages.ViewModels;
using garriTra.Theme.Extensions.Mvx.Navigation;
using MvvmCross;
using MvvmCross.Navigation;
using Microsoft.Office.Core;

#endregion

namespace garriTra.Plugins.ExportImages
{
    /// <summary>
    /// Ribbon entry point for the image export dialog; the ribbon button stays hidden until
    /// Initialize has run.
    /// </summary>
    public class Plugin : IPlugin
    {
        #region Fields

        private bool _loaded;

        #endregion

        #region Public Properties

        public string Id => "garriTra.Plugins.ExportImages";

        #endregion

        #region Public Methods

        public void Initialize()
        {
            _loaded = true;
        }

        public void Terminate()
        {
            // Closes any open export dialogs; the returned task is not awaited, so Terminate does
            // not block on it.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<ExportImagesViewModel>().ConfigureAwait(false);
        }

        #endregion

        #region Control Event Handlers

        public void RibbonButtonExportImages_OnAction(IRibbonControl control)
        {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ExportImagesViewModel>();
        }

        public bool RibbonButtonExportImages_GetVisible(IRibbonControl control)
        {
            return _loaded;
        }

        #endregion
    }
}
