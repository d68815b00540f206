using System.Threading.Tasks;
using System.Drawing;
using Microsoft.Office.Core;
using garriTra.Models.Plugin;
using garriTra.Themes.Extensions.Models.Ribbon;

namespace garriTra.Plugins.Outline
{
    /// <summary>
    /// Registered under the outline plugin id; the ribbon callbacks below are matched to this class
    /// by their names, so renaming any of them detaches the button.
    /// </summary>
    [Models.Plugin.Plugin(PluginComponents.PID.OUTLINE)]
    public class Plugin : IPlugin
    {
        readonly RibbonButtonsOnlineManager _ribbonButtonsOnlineManager;

        public Plugin()
        {
            // The bundled label and image resources are handed to the online manager here; the
            // meaning of the trailing 1 is set by RibbonButtonsOnlineManager.
            _ribbonButtonsOnlineManager = new
                RibbonButtonsOnlineManager(Properties.Resources.Ribbon_Button_Outline_Label,
                    Properties.Resources.Ribbon_Button_Outline_Image, 1);
        }

        /// <summary>
        /// Nothing to set up or tear down; both methods exist only to satisfy IPlugin.
        /// </summary>
        public async Task Initialize()
        {
            await Task.CompletedTask;
        }
        public async Task Terminate()
        {
            await Task.CompletedTask;
        }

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
        public bool RibbonButtonOutline_GetVisible(IRibbonControl control) =>
            _ribbonButtonsOnlineManager.GetVisible(control);
        /// <summary>
        /// Ribbon click callbacks return void, so this must be async void; an exception thrown by
        /// OnAction is not observed by any caller.
        /// </summary>
        public async void RibbonButtonOutline_OnAction(IRibbonControl control)
        {
            await _ribbonButtonsOnlineManager.OnAction(control);
        }
    }
}
