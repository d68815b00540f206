/*
 * Connects an AI ribbon tab to a RibbonButtonsOnlineManager and adds Alt+1 to Alt+4 keyboard
 * shortcuts for its buttons. The constructor resolves the add-in host, if one is registered, and
 * builds the manager. Initialize starts a ribbon refresh and hooks the application's key-down
 * event, and Terminate unhooks it. Every RibbonButtonAI_ callback passes the Office ribbon control
 * to the manager, which supplies the image, texts and visibility and handles the click.
 */
using AddinExpress.MSO;
using garriTra.Models.Client.Session;
using garriTra.Models.Plugin;
using garriTra.Themes.Extensions.Models.Ribbon;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;
using System.Windows.Media.Animation;

namespace garriTra.Plugins.AI {
    [Plugin(102)]
    public class Plugin : IPlugin {
        private readonly RibbonButtonsOnlineManager          ribbonButtonsOnlineManager;
        private readonly IAddin addin;

        public Plugin() {
            // TryResolve leaves addin null when no IAddin is registered; Initialize and Terminate
            // then skip the keyboard hook, while the ribbon callbacks still reach the manager.
            Mvx.IoCProvider.TryResolve(out addin);

            ribbonButtonsOnlineManager = new RibbonButtonsOnlineManager("Ribbon.Plugins.AI.tab", "RibbonButtonAI",
                4,
                null,
                null);
        }

        public async Task Initialize() {
            // The refresh task is discarded rather than awaited, so Initialize does not wait for
            // the ribbon to load, and any exception from the refresh is not observed here.
            _ = RefreshRibbonControls();
            if (addin != null) {
                addin.ActiveApplication.OnKeyDown += OnKeyDown;
                await Task.CompletedTask;
            }
        }

        private void OnKeyDown(object sender, ADXKeyDownEventArgs e) {
            if (e.Alt) {
                switch (e.KeyCode) {
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                        // Marking the event handled keeps the Alt+digit keystroke from reaching
                        // the application.
                        e.Handled = true;
                        // The button id comes from subtracting the code of '0': Alt+3 gives 51 -
                        // 48 = 3, so the action is "RibbonButtonAI3". The empty {0} argument adds
                        // nothing.
                        _ = ribbonButtonsOnlineManager.OnAction(string.Format("RibbonButtonAI{0}{1}", "", e.KeyCode - 48));
                        break;
                }
            }
        }

        public async Task Terminate() {
            if (addin != null) {
                // Removes the handler added in Initialize, so keystrokes stop reaching this plugin
                // after it terminates.
                addin.ActiveApplication.OnKeyDown -= OnKeyDown;
                await Task.CompletedTask;
            }
        }

        public async Task RefreshRibbonControls() {
            await ribbonButtonsOnlineManager.Refresh();
        }

        public System.Drawing.Bitmap RibbonButtonAI_GetImage(Microsoft.Office.Core.IRibbonControl control) {
            return ribbonButtonsOnlineManager.GetImage(control);
        }

        public string RibbonButtonAI_GetLabel(Microsoft.Office.Core.IRibbonControl control) {
            return ribbonButtonsOnlineManager.GetLabel(control);
        }

        public string RibbonButtonAI_GetDescription(Microsoft.Office.Core.IRibbonControl control) {
            return ribbonButtonsOnlineManager.GetDescription(control);
        }

        public string RibbonButtonAI_GetScreentip(Microsoft.Office.Core.IRibbonControl control) {
            return ribbonButtonsOnlineManager.GetScreenTip(control);
        }

        public string RibbonButtonAI_GetSupertip(Microsoft.Office.Core.IRibbonControl control) {
            return ribbonButtonsOnlineManager.GetSuperTip(control);
        }

        public bool RibbonButtonAI_GetVisible(Microsoft.Office.Core.IRibbonControl control) {
            return ribbonButtonsOnlineManager.GetVisible(control);
        }

        /// <summary>
        /// The void return matches the ribbon callback shape; clicks take the manager's
        /// control-based OnAction, while the keyboard shortcuts reach it by id string.
        /// </summary>
        public async void RibbonButtonAI_OnAction(Microsoft.Office.Core.IRibbonControl control) {
            await ribbonButtonsOnlineManager.OnAction(control);
        }
    }
}
