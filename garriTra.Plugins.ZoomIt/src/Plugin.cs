/*
 * Connects an Office ribbon toggle button to an external process named ZoomIt. Pressing the button
 * runs ZoomIt(). That method gets the executable path from ZoomItHelper and opens the modal setup
 * dialog if the file fails validation. Otherwise it attaches to a running process or starts a new
 * one, while releasing the button kills matching processes. _zoomItState is what GetPressed
 * reports, and each change to it is followed by invalidating the ribbon control so Office asks for
 * the state again. When the dialog sends a ready ZoomItMessage, ZoomIt() runs again, so setup and
 * launch form one loop.
 */
using System;
using System.Diagnostics;
using System.Linq;
using garriTra.Helpers.RibbonHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Models.Plugin;
using garriTra.Plugins.ZoomIt.Helpers;
using garriTra.Plugins.ZoomIt.Models;
using garriTra.Plugins.ZoomIt.ViewModels;
using garriTra.Theme.Extensions.Mvx.Navigation;
using garriTra.Theme.Extensions.Mvx.Views;
using MvvmCross;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Office = Microsoft.Office.Core;

namespace garriTra.Plugins.ZoomIt
{
    public class Plugin : IPlugin
    {
        private readonly IAddin _addin;
        /// <summary>
        /// Copy of the stored DoNotShowNextTime setting, refreshed by CheckState; when true,
        /// launching a new process skips showing the dialog.
        /// </summary>
        private bool _discountNotAvailable;
        /// <summary>
        /// Current messenger subscription, kept so ShowZoomItView can drop the old one before
        /// subscribing again and handlers do not pile up across dialogs.
        /// </summary>
        private MvxSubscriptionToken _messageToken;

        #region Property

        private string _zoomItPath;
        private Process _zoomItProcess;

        #endregion

        #region Field

        /// <summary>
        /// Pressed state that RibbonButtonZoomIt_GetPressed reports to the ribbon.
        /// </summary>
        private bool _zoomItState = false;

        #region Load 状态

        /// <summary>
        /// Set by Initialize; until then RibbonButtonZoomIt_GetVisible returns false and the button
        /// stays hidden.
        /// </summary>
        private bool _loadSuccess;

        #endregion

        #endregion

        #region Method Core

        /// <summary>
        /// Zoom it
        /// </summary>
        private void ZoomIt()
        {
            // The path is read again on each call because the setup dialog copies a new executable
            // to this location.
            _zoomItPath = ZoomItHelper.GetFilePath();
            if (!ZoomItHelper.Validate(_zoomItPath))
            {
                // Missing or invalid file: open the setup dialog and un-press the button, passing
                // false so the dialog just opened stays visible; the dialog's ready message calls
                // this method again.
                ShowZoomItView();
                SetZoomItOff(false);
                return;
            }
            // check state
            CheckState();

            // Reuses an instance that is already running rather than launching a second one.
            var _processes = Process.GetProcessesByName("ZoomIt");
            if (_processes.Any())
                _zoomItProcess = _processes.First();
            else
            {
                // Only a fresh launch shows the dialog, and only if the user has not opted out.
                if (!_discountNotAvailable)
                    ShowZoomItView();
                StartZoomIt();
            }

            SetZoomItOn();

            // The handler lets the button un-press itself when the tool is closed outside the
            // ribbon.
            _zoomItProcess.Exited += ZoomItProcess_Exited;
        }

        private void CheckState()
        {
            var settings = SettingsHelper.LoadJsonSetting(
                Properties.Settings.Default, "ZoomItSetting", false, default(UserSettings));
            _discountNotAvailable = settings?.DoNotShowNextTime ?? false;
        }

        #endregion

        #region Zoomit

        public void StopZoomIt()
        {
            try
            {
                // Matches by substring, so every process whose name contains ZoomIt is killed, and
                // each one is waited on before the next is handled.
                foreach (var process in Process.GetProcesses().Where(process => process.ProcessName.Contains("ZoomIt")))
                {
                    process.Kill();
                    process.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                // A failure is logged rather than rethrown, so the ribbon callback does not fail;
                // it also ends the loop at that process.
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(ex, "fail to kill zoom it process.");
            }
        }

        #endregion

        #region View

        /// <summary>
        /// Show a zoom it view
        /// </summary>
        private void ShowZoomItView()
        {
            // Opens the dialog, then resubscribes so that OnZoomItMessage receives the outcome of
            // setup.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ZoomItViewModel>();

            if (_messageToken != null)
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Unsubscribe<ZoomItMessage>(_messageToken);

            _messageToken =
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<ZoomItMessage>(OnZoomItMessage);
        }

        #endregion

        #region Process

        #region Start ZoomIt

        private void StartZoomIt()
        {
            // EnableRaisingEvents must be set for Exited to fire on this process.
            _zoomItProcess = new Process
            {
                StartInfo = { FileName = _zoomItPath },
                EnableRaisingEvents = true
            };
            _zoomItProcess.Start();
        }

        #endregion

        #region ZoomIt Exited

        private void ZoomItProcess_Exited(object sender, EventArgs e)
        {
            // Detaches the handler and drops the reference, then un-presses the button and closes
            // any open dialog.
            _zoomItProcess.Exited -= ZoomItProcess_Exited;
            _zoomItProcess = null;
            SetZoomItOff(true);
        }

        #endregion

        #endregion

        #region Set Ribbon state 设置智能工具的持久状态

        private void SetZoomItOn()
        {
            _zoomItState = true;
            // Invlidate the control
            Office.IRibbonUI ribbon = _addin.Ribbon;
            // Invalidating makes Office call GetPressed again and redraw the toggle.
            InvalidateHelper.TryInvalidateControl(ribbon, "RibbonButtonZoomIt");
        }

        private void SetZoomItOff(bool closeViews)
        {
            // Pass false when the dialog must stay open, as in the failed-validation path of
            // ZoomIt.
            if (closeViews)
                Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<ZoomItViewModel>();
            _zoomItState = false;
            // Invlidate the control
            Office.IRibbonUI ribbon = _addin.Ribbon;
            InvalidateHelper.TryInvalidateControl(ribbon, "RibbonButtonZoomIt");
        }

        #endregion

        public Plugin(IAddin addin)
        {
            _addin = addin;
        }

        #region Implementation of IPlugin

        #region Basic Information

        public string Id => PluginInfos.PluginName;

        #endregion

        #region Methods

        #region Common

        /// <summary>
        /// 加载函数
        /// </summary>
        public void Initialize()
        {
            // Marks loading as done, which makes the ribbon button visible.
            _loadSuccess = true;
        }

        public void Terminate()
        {
            // Closes any dialogs still open when the plugin shuts down.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<ZoomItViewModel>();
        }

        #region OfficeRibbon Callbacks

        public bool RibbonButtonZoomIt_GetVisible(Office.IRibbonControl control)
        {
            return _loadSuccess;
        }

        /// <summary>
        /// Office passes the toggle's new state in pressed: true launches or attaches, false kills.
        /// </summary>
        public void RibbonButtonZoomIt_OnAction(Office.IRibbonControl control, bool pressed)
        {
            // Open or close zoomit
            if (pressed)
                ZoomIt();
            else
            {
                StopZoomIt();
            }
        }

        public bool RibbonButtonZoomIt_GetPressed(Office.IRibbonControl control)
        {
            return _zoomItState;
        }

        #endregion

        #endregion

        #region OnMessage

        private void OnZoomItMessage(ZoomItMessage zoomItMessage)
        {
            // Only a message with Ready set restarts the launch path.
            if (zoomItMessage.Ready)
                ZoomIt();
        }

        #endregion

        #endregion

        #endregion
    }
}
