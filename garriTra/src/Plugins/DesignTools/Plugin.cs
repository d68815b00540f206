/*
 * Provides the ribbon callbacks for a design-tools toggle button and a separate settings button.
 * The toggle's pressed state is held by a RibbonButtonStateWithTaskPaneManager for
 * DesignToolsViewModel, which the constructor builds with the auto-start setting. GetPressed reads
 * that state, and OnAction passes the new value to Sync. Images and labels come from resource
 * classes, and the settings button navigates to DesignToolsSettingsViewModel. Initialize and
 * Terminate do no work.
 */
using System.Threading.Tasks;
using Microsoft.Office.Core;
using MvvmCross.Navigation;
using garriTra.Models.Plugin;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.ViewModels;
using garriTra.Themes.Extensions.Models.Ribbon;

namespace garriTra.Plugins.DesignTools
{
    [Plugin(230)]
    public class Plugin : IPlugin
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly RibbonButtonStateWithTaskPaneManager<DesignToolsViewModel> ribbonButtonStateDesignTools;

        public Plugin(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;

            // The first argument is the id of the ribbon toggle that the manager invalidates. The
            // lambda is re-evaluated each time the manager calls it, reading the current setting.
            ribbonButtonStateDesignTools = new RibbonButtonStateWithTaskPaneManager<DesignToolsViewModel>
                ("RibbonButtonDesignTools", () => UserSettings.Load().IsAutoStart);
        }

        public async Task Initialize()
        {
            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// The pressed state is held only by the manager; this class keeps no copy of its own.
        /// </summary>
        public bool RibbonButtonDesignTools_GetPressed(IRibbonControl control)
        {
            return ribbonButtonStateDesignTools.IsPressed;
        }
        public void RibbonButtonDesignTools_OnAction(IRibbonControl control, bool pressed)
        {
            // Hands the pressed value reported by the ribbon to the manager, which owns the
            // toggle's state.
            ribbonButtonStateDesignTools.Sync(pressed);
        }
        public System.Drawing.Bitmap RibbonButtonDesignTools_GetImage(IRibbonControl control) =>
            Properties.ResourcesEx.RibbonButtonDesignTools_Image;

        public string RibbonButtonDesignTools_GetLabel(IRibbonControl control) =>
            Properties.Resources.RibbonButtonDesignTools_Label;

        public System.Drawing.Bitmap RibbonButtonDesignToolsSettings_GetImage(IRibbonControl control) =>
            Properties.ResourcesEx.RibbonButtonDesignToolsSettings_Image;

        public string RibbonButtonDesignToolsSettings_GetLabel(IRibbonControl control) =>
            Properties.Resources.RibbonButtonDesignToolsSettings_Label;

        public void RibbonButtonDesignToolsSettings_OnAction(IRibbonControl control)
        {
            // The navigation task is not awaited, so this callback returns without waiting for the
            // settings view.
            _navigationService.Navigate<DesignToolsSettingsViewModel>();
        }
    }
}
