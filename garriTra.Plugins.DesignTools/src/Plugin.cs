/*
 * Controls a PowerPoint task pane for the design tools and keeps a ribbon toggle button in step
 * with it. Initialize hooks window activation. The first activation reads the saved auto-start
 * setting and shows or hides the pane, and each activation after that reapplies the open state to
 * the pane. SetVisibility shows the pane by navigating to its view model, or hides it by closing
 * that view model, and then invalidates the ribbon button so its pressed state is read again. A
 * destroyed pane handle clears the open state, unless the plugin itself is showing or closing the
 * pane.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using AddinExpress.MSO;
using AddinExpress.PP;
using garriTra.Helpers.RibbonHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Theme.Extensions.Mvx.Navigation;
using garriTra.Theme.Extensions.Mvx.Presenters;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Plugins.DesignTools.Models;
using Microsoft.Office.Core;
using MvvmCross;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using garriTra.Models.Plugin;
using garriTra.Plugins.DesignTools.ViewModels;


namespace garriTra.Plugins.DesignTools
{
    public class Plugin : IPlugin
    {
        private readonly IAddin _addin;
        private readonly IMvxLog _log;
        private readonly IMvxNavigationService _navigationService;
        private readonly IMetroMvxWpfViewPresenter _viewPresenter;

        /// <summary>
        /// True while SetVisibility is showing or closing the pane, so Pane_HandleDestroyed ignores
        /// handle destruction that the plugin itself causes.
        /// </summary>
        private bool _isResizing;
        /// <summary>
        /// Whether the pane is meant to be open. The toggle's pressed state reads it, and each
        /// window activation applies it.
        /// </summary>
        private bool _isOpened;
        /// <summary>
        /// Set after the first window activation, so the startup setting is applied only once.
        /// </summary>
        private bool _isPaneVisible;
        /// <summary>
        /// Set true by Initialize and false by Terminate; it decides whether the split button is
        /// visible.
        /// </summary>
        private bool _terminated;
        /// <summary>
        /// Task pane item taken from the presenter on the first show; null until then.
        /// </summary>
        private ADXPowerPointTaskPanesCollectionItem _panesItem;

        public Plugin(IAddin addin, IMvxNavigationService navigationService,
            IMetroMvxWpfViewPresenter viewPresenter, IMvxLog log)
        {
            _addin = addin;
            _navigationService = navigationService;
            _viewPresenter = viewPresenter;
            _log = log;
        }

        public string Id => PluginInfos.PluginName;

        public void Initialize()
        {
            _terminated = true;
            _addin.AppEvents.WindowActivate += OnWindowActivate;
        }

        public void Terminate()
        {
            _terminated = false;
            _addin.AppEvents.WindowActivate -= OnWindowActivate;
        }

        /// <summary>
        /// The split button is visible only while _terminated is true, and the toggle button
        /// appears pressed while _isOpened is true.
        /// </summary>
        public bool RibbonSplitButtonDesignTools_GetVisible(IRibbonControl control) => _terminated;
        public bool RibbonButtonDesignTools_GetPressed(IRibbonControl control) => _isOpened;

        public void RibbonButtonDesignTools_OnAction(IRibbonControl control, bool pressed)
        {
            SetVisibility(pressed);
        }

        public void RibbonButtonDesignToolsSettings_OnAction(IRibbonControl control)
        {
            // Opens the settings view model, whose view presents itself as a modal window.
            _navigationService.Navigate<DesignToolsSettingsViewModel>();
        }

        private void OnWindowActivate(object application, object wn, object tp)
        {
            // Only the first activation loads the startup setting. SetVisibility is async void and
            // is not awaited, so the pane may not exist yet when the lines below run; in that case
            // they return early.
            if (_isPaneVisible == false)
            {
                LoadTaskPanesAtStart();
                _isPaneVisible = true;
            }

            var taskPane = _panesItem?.TaskPaneInstance;
            if (taskPane == null) return;

            // Reapplies the open state on every activation, so the pane follows _isOpened.
            if (_isOpened)
                taskPane.Show();
            else
                taskPane.Hide();
        }

        private async void SetVisibility(bool? visible)
        {
            try
            {
                // A null request falls back to the pane's current visibility, or to false when
                // there is no pane. For example, null with no pane yet gives false.
                visible = visible ?? _panesItem?.TaskPaneInstance?.Visible ?? false;

                // A hide request on an existing but inactive pane activates that pane instead of
                // hiding it. The return still passes through finally, so the ribbon is refreshed.
                if (!visible.Value && _panesItem?.TaskPaneInstance?.Active == false)
                {
                    _panesItem.TaskPaneInstance.Activate();
                    return;
                }

                _isResizing = true;

                if (visible.Value)
                {
                    await ShowTaskPanes();
                }
                else
                {
                    await CloseTaskPanes();
                }

                _isResizing = false;
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, because this async void method has no caller
                // to receive them.
                _log.Error(e,"fail to sync design tools");
            }
            finally
            {
                // Runs on every path, including the early return, so the toggle button's state is
                // queried again.
                RefreshRibbonStatus();
            }
        }

        private void RefreshRibbonStatus()
        {
            // Asks the ribbon to refresh the control with this id, so its callbacks, such as the
            // pressed state, are queried again.
            InvalidateHelper.TryInvalidateControl(_addin.Ribbon,"RibbonButtonDesignTools");
        }

        private void Pane_HandleDestroyed(object sender, EventArgs e)
        {
            // Destruction is ignored while the pane is closed, or while the plugin is showing or
            // closing it. Otherwise the pane was closed outside the toggle, so the open state is
            // cleared and the button is unpressed.
            if (_isOpened == false || _isResizing)
                return;

            _isOpened = false;
            RefreshRibbonStatus();
        }

        private void LoadTaskPanesAtStart()
        {
            // Reads the UserSettings JSON stored under TaskPaneUserSettings and uses its
            // IsAutoStart flag as the first visibility request.
            var data = SettingsHelper.LoadJsonSetting<UserSettings>(Properties.Settings.Default, "TaskPaneUserSettings",
                false);
            SetVisibility(data.IsAutoStart);
        }

        private async Task ShowTaskPanes()
        {
            // The view model and pane item are created only when no pane instance exists; later
            // shows reuse the stored item.
            if (_panesItem?.TaskPaneInstance == null)
            {
                // The view model is built through the IoC container and passed to navigation, so
                // the presenter can then look up the task pane that hosts its view.
                var vm = Mvx.IoCProvider.IoCConstruct<DesignToolsViewModel>();
                await _navigationService.Navigate(vm);
                _panesItem = _viewPresenter.GetHWndTaskPaneEx(vm)?.View;
            }

            // Every pane instance in the item is made visible. The handler is removed before it is
            // added, so repeated shows never subscribe it twice.
            foreach (ADXPowerPointTaskPane pane in _panesItem.TaskPaneInstances)
            {
                pane.Visible = true;
                pane.HandleDestroyed -= Pane_HandleDestroyed;
                pane.HandleDestroyed += Pane_HandleDestroyed;
            }

            _isOpened = true;
        }	

        private async Task CloseTaskPanes()
        {
            // Closes all DesignToolsViewModel instances; _panesItem is not cleared here.
            await _navigationService.CloseAll<DesignToolsViewModel>();
            _isOpened = false;
        }
    }
}
