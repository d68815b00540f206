/*
 * Drives a ribbon toggle button for the ZoomIt64 tool. Pressing shows the ZoomItViewModel window
 * when no file exists at the cache path; otherwise it attaches to a running ZoomIt64 or starts the
 * cached executable. Un-pressing kills ZoomIt64 processes. _hookedProcess links the two sides: its
 * Exited event closes the windows and releases the button, and a ZoomItMessage with Ready set,
 * sent after the window opens, also releases it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.ZoomIt.ViewModels;
using garriTra.Plugins.ZoomIt.Models;
using garriTra.Themes.Extensions.Models.Ribbon;
using garriTra.Themes.Extensions.Mvx.Navigation;

namespace garriTra.Plugins.ZoomIt
{
    public class RibbonButtonStateWithZoomItManager : RibbonButtonStateManagerBase
    {
        /// <summary>
        /// Re-read on every press and used by StartZoomIt as the executable to launch.
        /// </summary>
        private string _userCachePath;
        /// <summary>
        /// The process whose exit releases the button; set to null once it has exited.
        /// </summary>
        private Process _hookedProcess;

        public RibbonButtonStateWithZoomItManager(string ribbonId)
            : base(ribbonId)
        {
        }

        /// <summary>
        /// With no file at the cache path, the window is shown and the button released at once, so
        /// the toggle does not stay on with nothing running.
        /// </summary>
        protected override async Task HandleIfPressed()
        {
            _userCachePath = ZoomItPaths.UserCachePath;
            if (!File.Exists(_userCachePath))
            {
                await OpenZoomIt();
                IsPressed = false;
            }
            else
            {
                // A running instance is reused rather than a second one started; if several exist,
                // only the first match is hooked.
                var applications = Process.GetProcessesByName("ZoomIt64");
                if (applications.Any())
                {
                    _hookedProcess = applications.First();
                }
                else
                {
                    // The guide is shown again unless the user chose not to see it next time; the
                    // tool starts either way.
                    if (!(SettingsHelper.GetJsonValue<UserSettings>(ZoomItPaths.SettingsModule, nameof(UserSettings))?.DoNotShowNextTime ?? false))
                    {
                        await OpenZoomIt();
                    }
                    StartZoomIt();
                }
                IsPressed = true;
                if (_hookedProcess != null)
                {
                    // Hooking Exited lets CloseZoomIt release the button when the tool quits on
                    // its own.
                    _hookedProcess.Exited += CloseZoomIt;
                }
            }
        }

        protected override async Task HandleIfUnPressed()
        {
            try
            {
                // Every process named ZoomIt64 is killed, not only the hooked one; an exception
                // stops the loop and is only logged.
                var processes = Process.GetProcesses().Where(process => process.ProcessName == "ZoomIt64");
                foreach (var process in processes)
                {
                    process.Kill();
                    process.Dispose();
                }
                await Task.CompletedTask;
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(e, "Failed to close ZoomIt");
            }
        }

        private async Task OpenZoomIt()
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ZoomItViewModel>();

            Mvx.IoCProvider.Resolve<IMvxMessenger>().Unsubscribe<ZoomItMessage>(this);
            // PublisherThread runs OnZoomItMessage on whichever thread publishes the message.
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Subscribe<ZoomItMessage>(this, OnZoomItMessage, ThreadOption.PublisherThread);
        }

        private void StartZoomIt()
        {
            var process = new Process();
            process.StartInfo.FileName = _userCachePath;
            // Process.Exited only fires when EnableRaisingEvents is true, and CloseZoomIt depends
            // on it.
            process.EnableRaisingEvents = true;
            _hookedProcess = process;
            _hookedProcess.Start();
        }

        private async void CloseZoomIt(object sender, EventArgs e)
        {
            if (_hookedProcess != null)
            {
                // Detaching from the exited process drops its handler before the field is cleared.
                _hookedProcess.Exited -= CloseZoomIt;
            }

            _hookedProcess = null;

            // Open ZoomItViewModel windows are closed before the button is released.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<ZoomItViewModel>();

            IsPressed = false;
        }

        private void OnZoomItMessage(ZoomItMessage message)
        {
            // Messages with Ready false leave the button state unchanged.
            if (message.Ready)
            {
                // A ready result releases the button.
                IsPressed = false;
            }
        }
    }
}
