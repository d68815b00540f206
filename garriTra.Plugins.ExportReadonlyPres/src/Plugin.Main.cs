/*
 * Handles the plugin's lifecycle: Initialize turns on the flag that the ribbon visibility callback
 * returns, and Terminate closes any open export dialog through the MvvmCross navigation service.
 */
using garriTra.Plugins.ExportReadonlyPres.ViewModels;
using MvvmCross;
using MvvmCross.Navigation;
using garriTra.Theme.Extensions.Mvx.Navigation;
using garriTra.Plugins.ExportReadonlyPres.Views;
using System.Windows.Forms;
using garriTra.Theme.Core.Views.Dialog;
using garriTra.Helpers.ProcessHelper;
using garriTra.Helpers.PptHelper;
using garriTra.Models.Ppt.Helpers;
using garriTra.Models.Plugin;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.ExportReadonlyPres
{
    public partial class Plugin : IPlugin
    {
        /// <summary>
        /// Starts false, so the ribbon button stays hidden until Initialize runs.
        /// </summary>
        private bool _visible = false;

        public string Id => PluginInfos.PluginName;

        public void Initialize()
        {
            _visible = true;
        }

        public void Terminate()
        {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<ExportReadonlyPresentationViewModel>();
        }
    }
}
