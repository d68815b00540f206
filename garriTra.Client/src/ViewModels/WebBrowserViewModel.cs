/*
 * Shows a URL in a dialog, either in an embedded browser window parented to the dialog's host
 * panel or in the system browser. LoadedCommand captures the owning WebBrowserView, its host panel
 * handle and its Closing event. Show needs both, so it must run after LoadedCommand. It builds the
 * authenticated URL, enlarges the dialog and asks the web browser service to show its window,
 * falling back to the system browser when asked to, when there is no service, or when that fails.
 * RefreshLoadingState pushes browser state into the flags that the back, forward and reload
 * commands use for CanExecute.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using Flurl;
using garriTra.Client.Shared;
using garriTra.Client.Views;
using garriTra.Client.Web;
using garriTra.Models.Session;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using MvvmCross.Commands;
using MvvmCross.Logging;

namespace garriTra.Client.ViewModels
{
    public class WebBrowserViewModel : MetroDialogModel
    {
        private readonly Web.Client _client;
        private readonly IMvxLog _log;
        private readonly IWebBrowserService _webBrowserService;
        /// <summary>
        /// These three flags are written only by RefreshLoadingState and start false, so back,
        /// forward and reload stay disabled until the first refresh.
        /// </summary>
        private bool _canGoBack;
        private bool _canGoForward;
        private bool _canReload;
        private IMvxCommand _checkIfSuccessCommand;
        private IMvxCommand _copyUrlCommand;
        private IMvxCommand _forceReloadCommand;
        private IMvxCommand _goBackCommand;
        private IMvxCommand _goForwardCommand;
        /// <summary>
        /// Stays at its default until LoadedCommand runs; Show passes it as the parent for the
        /// embedded browser window.
        /// </summary>
        private IntPtr _embedHostHandle;
        /// <summary>
        /// Starts true so the dialog reads as loading until RefreshLoadingState reports otherwise.
        /// </summary>
        private bool _isEmbedWebBrowserLoading = true;
        private bool _isEmbedWebBrowserUsed = true;
        private IMvxCommand _loadedCommand;
        private IMvxCommand _openInSystemWebBrowserCommand;
        private IMvxCommand _reloadCommand;
        private string _url;
        private Window _owner;

        public WebBrowserViewModel(IClient client, IWebBrowserService webBrowserService)
        {
            // Casts to the concrete client for OpenUrl, Loop and Session; any other IClient
            // implementation throws InvalidCastException here.
            _client = (Web.Client) client;
            _webBrowserService = webBrowserService;
            // Resolved from the MvvmCross container at construction, so the container must be set
            // up before this view model is built.
            _log = MvvmCross.Mvx.IoCProvider.Resolve<IMvxLog>();
            Header = garriTra.Theme.Extensions.Properties.Resources.lorneRix;
        }

        public bool IsEmbedWebBrowserUsed
        {
            get { return _isEmbedWebBrowserUsed; }
            set { SetProperty(ref _isEmbedWebBrowserUsed, value); }
        }

        public bool IsEmbedWebBrowserLoading
        {
            get { return _isEmbedWebBrowserLoading; }
            set { SetProperty(ref _isEmbedWebBrowserLoading, value); }
        }

        public IMvxCommand LoadedCommand => _loadedCommand ?? (_loadedCommand = new MvxCommand<RoutedEventArgs>(o =>
                                                {
                                                    // Loaded events from any other source are ignored,
                                                    // which leaves _owner null and the host handle
                                                    // unset.
                                                    if (!(o.Source is WebBrowserView webBrowserView)) return;

                                                    _owner = webBrowserView;
                                                    // Hides the embedded browser window when the dialog
                                                    // closes.
                                                    _owner.Closing += _owner_Closing;
                                                    _embedHostHandle = webBrowserView.HostPanel.Handle;
                                                }));

        public IMvxCommand GoBackCommand => _goBackCommand ?? (_goBackCommand = new MvxAsyncCommand(async () =>
                                                {
                                                    if (_webBrowserService != null)
                                                        await _webBrowserService?.GoBack();
                                                }, () => _canGoBack));

        public IMvxCommand GoForwardCommand => _goForwardCommand ?? (_goForwardCommand = new MvxAsyncCommand(async () =>
                                                   {
                                                       if (_webBrowserService != null)
                                                           await _webBrowserService.GoForward();
                                                   }, () => _canGoForward));

        public IMvxCommand ReloadCommand => _reloadCommand ?? (_reloadCommand = new MvxAsyncCommand(async () =>
                                                {
                                                    if (_webBrowserService != null)
                                                        await _webBrowserService.Reload(false);
                                                }, () => _canReload));

        /// <summary>
        /// Has no CanExecute predicate, so it stays enabled; it passes true to Reload where
        /// ReloadCommand passes false.
        /// </summary>
        public IMvxCommand ForceReloadCommand => _forceReloadCommand ?? (_forceReloadCommand = new MvxAsyncCommand(async () =>
                                                     {
                                                         if (_webBrowserService != null)
                                                             await _webBrowserService.Reload(true);
                                                     }));

        public IMvxCommand OpenInSystemWebBrowserCommand => _openInSystemWebBrowserCommand ?? (_openInSystemWebBrowserCommand = new MvxAsyncCommand(async () =>
                                                                {
                                                                    // Shrinks the dialog to its minimum size, then opens
                                                                    // the raw _url, not the authenticated form used by
                                                                    // Show and CopyUrlCommand.
                                                                    IsEmbedWebBrowserUsed = false;
                                                                    await this.ChangeDialogSizeAsync(MinimumWidth, MinimumHeight);
                                                                    await _client.OpenUrl(_url);
                                                                }));

        public IMvxCommand CheckIfSuccessCommand => _checkIfSuccessCommand ?? (_checkIfSuccessCommand = new MvxAsyncCommand(async () =>
                                                        {
                                                            // Delegates entirely to the client; this view model
                                                            // keeps no state for it.
                                                            await _client.Loop();
                                                        }));

        public IMvxCommand CopyUrlCommand => _copyUrlCommand ?? (_copyUrlCommand = new MvxAsyncCommand(async () =>
                                                 {
                                                     // Copies the session-authenticated absolute URL,
                                                     // then confirms with a toast.
                                                     Clipboard.SetText(_client.Session.BuildAuthUrl(_url).OriginalString);
                                                     await this.ShowToastAsyncEx(garriTra.Client.Shared.Properties.Resources.WebBrowser_CopyUrlSuccessfully);
                                                 }));

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            // Resets both flags on every initialization, so a reused dialog starts in embedded,
            // loading mode.
            IsEmbedWebBrowserLoading = true;
            IsEmbedWebBrowserUsed = true;
        }


        private void _owner_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                // The returned task is not awaited, so the catch only sees exceptions thrown
                // synchronously when the call starts, and closing is never cancelled.
                _webBrowserService?.HideWindow().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
            }
        }

        internal void RefreshLoadingState(bool isLoading, bool canGoBack, bool canGoForward, bool canReload)
        {
            // Writes the backing field directly and raises the change once, unconditionally,
            // instead of going through SetProperty.
            _isEmbedWebBrowserLoading = isLoading;
            _canGoBack = canGoBack;
            _canGoForward = canGoForward;
            _canReload = canReload;

            RaisePropertyChanged(nameof(IsEmbedWebBrowserLoading));
            // Makes bound controls re-query CanExecute so they pick up the new flags.
            ReloadCommand.RaiseCanExecuteChanged();
            GoBackCommand.RaiseCanExecuteChanged();
            GoForwardCommand.RaiseCanExecuteChanged();
        }

        #region MVVM Actions

        public async Task Show(string url, bool useSystemWebBrowser)
        {
            _url = url;

            if (useSystemWebBrowser || _webBrowserService == null)
            {
                // Execute does not wait for the async command, so Show returns before the system
                // browser opens.
                OpenInSystemWebBrowserCommand.Execute();
                return;
            }

            try
            {
                // Building the URL sits inside the try, so a failure here also falls back to the
                // system browser.
                var absoluteUrl = _client.Session.BuildAuthUrl(url).OriginalString;
                await this.ChangeDialogSizeAsync(MaximumWidth, MaximumHeight);
                await _webBrowserService.ShowWindow(_embedHostHandle, absoluteUrl);
            }
            catch (Exception e)
            {
                _log.Error(e, "fail to open embed web browser");
                OpenInSystemWebBrowserCommand.Execute();
            }
        }

        private async Task ChangeDialogSizeAsync(double width, double height)
        {
            // Runs on the UI thread because the window's position and size must be changed there.
            await AsyncDispatcher.ExecuteOnMainThreadAsync(() =>
            {
                // Keeps the dialog centred on its old centre: growing from 360 to 960 wide moves
                // Left by (960 - 360) / 2 = 300, and from 400 to 660 high moves Top by 130.
                _owner.Left -= (width - _owner.Width) / 2;
                _owner.Top -= (height - _owner.Height) / 2;

                _owner.Width = width;
                _owner.Height = height;
            });
        }

        #endregion

        /// <summary>
        /// The minimum size is used for system-browser mode and the maximum size for the embedded
        /// browser.
        /// </summary>
        public const double MinimumWidth = 360;
        public const double MinimumHeight = 400;
        public const double MaximumWidth = 960;
        public const double MaximumHeight = 660;
    }
}
