/*
 * Backs the outline plugin's single ribbon button with a RibbonButtonsOnlineManager that gets the
 * button's label and image from a web service. The constructor creates the manager, and Initialize
 * starts a refresh without waiting for it. Each ribbon getter and the click handler forward the
 * control to the same manager, which holds the shared button state.
 */
using System.Threading.Tasks;
using System.Drawing;
using Microsoft.Office.Core;
using garriTra.Models.Plugin;
using garriTra.Themes.Extensions.Models.Ribbon;

namespace garriTra.Plugins.Outline
{
    [Models.Plugin.Plugin(PluginComponents.PID.OUTLINE)]
    public class Plugin : IPlugin
    {
        /// <summary>
        /// Created once in the constructor and shared by all the ribbon callbacks below.
        /// </summary>
        readonly RibbonButtonsOnlineManager _ribbonButtonsOnlineManager;

        public Plugin()
        {
            // Label and image of the one button come from the web service.
            _ribbonButtonsOnlineManager = new
                RibbonButtonsOnlineManager("Ribbon.Plugins.Outline",
                    "RibbonButtonOutline", 1);
        }

        /// <summary>
        /// Initialize loads the button from the web service; nothing to tear down.
        /// </summary>
        public async Task Initialize()
        {
            // The refresh task is discarded, so Initialize finishes without waiting for the web
            // service. Any failure of the refresh does not reach Initialize's caller.
            _ = RefreshRibbonControls();
            await Task.CompletedTask;
        }
        public async Task Terminate()
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// Public, so the button data can be reloaded after startup as well as from Initialize.
        /// </summary>
        public async Task RefreshRibbonControls() =>
            await _ribbonButtonsOnlineManager.Refresh();

        public Bitmap RibbonButtonOutline_GetImage(IRibbonControl control) =>
            _ribbonButtonsOnlineManager.GetImage(control);
        public string RibbonButtonOutline_GetLabel(IRibbonControl control) =>
            _ribbonButtonsOnlineManager.GetLabel(control);
        public string RibbonButtonOutline_GetDescription(IRibbonControl control) =>
            _ribbonButtonsOnlineManager.GetDescription(control);
        public string RibbonButtonOutline_GetScreentip(IRibbonControl control) =>
            _ribbonButtonsOnlineManager.GetScreenTip(control);
        public string RibbonButtonOutline_GetSupertip(IRibbonControl control) =>
            _ribbonButtonsOnlineManager.GetSuperTip(control);
        /// <summary>
        /// Visibility is decided by the manager, so the button can be hidden by data from the
        /// service.
        /// </summary>
        public bool RibbonButtonOutline_GetVisible(IRibbonControl control) =>
            _ribbonButtonsOnlineManager.GetVisible(control);
        /// <summary>
        /// The method is async void to fit the void ribbon callback, so the ribbon call returns
        /// when the manager's action first yields.
        /// </summary>
        public async void RibbonButtonOutline_OnAction(IRibbonControl control)
        {
            await _ribbonButtonsOnlineManager.OnAction(control);
        }
    }
}
