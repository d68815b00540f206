/*
 * Exposes Office ribbon-style callback methods for two groups of controls, ribbon buttons and
 * context-menu entries, and forwards each call with its IRibbonControl to one of two online
 * managers created in the constructor. Initialize starts a refresh of both managers, ribbon
 * buttons first and then context menus, without waiting for it to finish. The getters and OnAction
 * handlers keep no state of their own. Terminate does nothing.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using NLog;
using System.Drawing;
using System.Windows.Controls;
using garriTra.Themes.Extensions.Models.Ribbon;
using garriTra.Managers;
using garriTra.Models.Client.Session;

namespace garriTra.Plugins.Component
{
    [garriTra.Models.Plugin.Plugin(280)]
    public class Plugin : garriTra.Models.Plugin.IPlugin
    {
        private readonly RibbonButtonsOnlineManager ribbonButtonsManager;
        private readonly ContextMenusOnlineManager contextMenusManager;

        public Plugin()
        {
            // The second argument matches the RibbonButtonComponentLibrary_ prefix of the callback
            // methods in the RibbonButton region below.
            this.ribbonButtonsManager = new RibbonButtonsOnlineManager("garriTra.Plugins.Component.RibbonButton", "RibbonButtonComponentLibrary", 1);
            // The second argument matches the ContextMenuComponentLibrary_ prefix of the
            // ContextMenu callbacks, and the entries are requested as plain button controls.
            this.contextMenusManager = new ContextMenusOnlineManager("garriTra.Plugins.Component.ContextMenu", "ContextMenuComponentLibrary", Type: Microsoft.Office.Core.MsoControlType.msoControlButton, Zindex: 8);
        }

        /// <summary>
        /// Loads the buttons and menu entries; both managers are created in the constructor.
        /// </summary>
        public async Task Initialize()
        {
            // The refresh task is discarded, so Initialize completes before the controls are
            // loaded.
            _ = RefreshRibbonControls();
            await Task.CompletedTask;
        }

        /// <summary>
        /// Completes at once and releases nothing held by the managers.
        /// </summary>
        public async Task Terminate()
        {
            await Task.CompletedTask;
        }

        /// <summary>
        /// The refreshes run in sequence: context menus refresh only after the ribbon refresh has
        /// completed, and they do not refresh at all if the ribbon refresh throws.
        /// </summary>
        public async Task RefreshRibbonControls()
        {
            await this.ribbonButtonsManager.Refresh();
            await this.contextMenusManager.Refresh();
        }

        #region RibbonButton
        /// <summary>
        /// Each getter in this region passes the control to the ribbon manager, which chooses the
        /// value for that particular control.
        /// </summary>
        public Bitmap RibbonButtonComponentLibrary_GetImage(IRibbonControl control)
        {
            return this.ribbonButtonsManager.GetImage(control);
        }

        public string RibbonButtonComponentLibrary_GetLabel(IRibbonControl control)
        {
            return this.ribbonButtonsManager.GetLabel(control);
        }

        public string RibbonButtonComponentLibrary_GetDescription(IRibbonControl control)
        {
            return this.ribbonButtonsManager.GetDescription(control);
        }

        public string RibbonButtonComponentLibrary_GetScreentip(IRibbonControl control)
        {
            return this.ribbonButtonsManager.GetScreenTip(control);
        }

        public string RibbonButtonComponentLibrary_GetSupertip(Microsoft.Office.Core.IRibbonControl control)
        {
            return this.ribbonButtonsManager.GetSuperTip(control);
        }

        public bool RibbonButtonComponentLibrary_GetVisible(IRibbonControl control)
        {
            return this.ribbonButtonsManager.GetVisible(control);
        }

        /// <summary>
        /// It is async void because the callback returns nothing, so control goes back to the
        /// caller as soon as OnAction yields.
        /// </summary>
        public async void RibbonButtonComponentLibrary_OnAction(Microsoft.Office.Core.IRibbonControl control)
        {
            await this.ribbonButtonsManager.OnAction(control);
        }
        #endregion

        #region ContextMenu
        /// <summary>
        /// These mirror the ribbon getters but read from the context-menu manager.
        /// </summary>
        public Bitmap ContextMenuComponentLibrary_GetImage(IRibbonControl control)
        {
            return this.contextMenusManager.GetImage(control);
        }

        public string ContextMenuComponentLibrary_GetLabel(IRibbonControl control)
        {
            return this.contextMenusManager.GetLabel(control);
        }

        public string ContextMenuComponentLibrary_GetDescription(IRibbonControl control)
        {
            return this.contextMenusManager.GetDescription(control);
        }

        public string ContextMenuComponentLibrary_GetScreentip(IRibbonControl control)
        {
            return this.contextMenusManager.GetScreenTip(control);
        }

        public string ContextMenuComponentLibrary_GetSupertip(Microsoft.Office.Core.IRibbonControl control)
        {
            return this.contextMenusManager.GetSuperTip(control);
        }

        public bool ContextMenuComponentLibrary_GetVisible(IRibbonControl control)
        {
            return this.contextMenusManager.GetVisible(control);
        }

        /// <summary>
        /// Like the ribbon OnAction, this returns to the caller at the first incomplete await.
        /// </summary>
        public async void ContextMenuComponentLibrary_OnAction(Microsoft.Office.Core.IRibbonControl control)
        {
            await this.contextMenusManager.OnAction(control);
        }
        #endregion
    }
}
