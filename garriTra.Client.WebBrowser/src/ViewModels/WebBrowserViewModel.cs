/*
 * Drives a WPF Chromium browser window that can be reparented into another native window. When the
 * view loads, the view model keeps the window handle and the view's browser, forwards title and
 * loading changes to the client service, and sends popups to the system browser. ApplyProxy swaps
 * the request handler and sets the proxy preference on Chromium's UI thread, while LoadUrlAsync
 * and ResetPageAsync move to the main thread to reparent and navigate. Until WindowLoadedCommand
 * has run, ApplyProxy returns early and navigation does nothing, because WebBrowser is still null.
 */
using System;
using CefSharp;
using CefSharp.Handler;
using CefSharp.Wpf;

using MvvmCross.Commands;
using MvvmCross.ViewModels;

using System.Threading.Tasks;
using System.Windows;

using garriTra.Client.Shared;
using garriTra.Client.WebBrowser.Views;
using garriTra.Helpers.WindowHelper;
using garriTra.Models.Proxy;

using Vanara.PInvoke;

namespace garriTra.Client.WebBrowser.ViewModels
{
    public class WebBrowserViewModel : MvxViewModel
    {
        private readonly IClientService _clientService;

        /// <summary>
        /// Handle of the hosting WPF window, set by WindowLoadedCommand and moved under a new
        /// parent by JunctionWindow; it stays zero until the view loads.
        /// </summary>
        private IntPtr _hWnd = IntPtr.Zero;

        /// <summary>
        /// Both commands are built on first access and cached, so every binding gets the same
        /// instance.
        /// </summary>
        private IMvxCommand _windowLoadedCommand;
        private IMvxCommand _windowUnloadedCommand;

        private ChromiumWebBrowser _webBrowser;

        public WebBrowserViewModel(IClientService clientService)
        {
            _clientService = clientService;
        }

        internal ChromiumWebBrowser WebBrowser
        {
            get => _webBrowser;
            private set => _webBrowser = value;
        }

        public IMvxCommand WindowLoadedCommand => _windowLoadedCommand ??
                                                  (_windowLoadedCommand = new MvxCommand<RoutedEventArgs>(o =>
                                                  {
                                                      // Loaded events raised by anything other than a
                                                      // WebBrowserView are ignored.
                                                      var view = o.Source as WebBrowserView;
                                                      if (view == null)
                                                      {
                                                          return;
                                                      }

                                                      // The handle is stored even when the view has no
                                                      // browser, so JunctionWindow can still reparent that
                                                      // window.
                                                      _hWnd = WindowHelper.GetWindowHandle(view);

                                                      WebBrowser = view.WebBrowser;

                                                      if (WebBrowser == null)
                                                      {
                                                          return;
                                                      }

                                                      WebBrowser.LoadingStateChanged += OnBrowserLoadingStateChanged;
                                                      WebBrowser.TitleChanged += BrowserViewOnTitleChanged;
                                                      // The popup handler is set here and is not removed
                                                      // by WindowUnloadedCommand.
                                                      WebBrowser.LifeSpanHandler = new LifeSpanHandler(_clientService);
                                                  }));

        public IMvxCommand WindowUnloadedCommand => _windowUnloadedCommand ??
                                                    (_windowUnloadedCommand = new MvxCommand<RoutedEventArgs>(o =>
                                                    {
                                                        if (WebBrowser == null)
                                                        {
                                                            return;
                                                        }

                                                        // Detaching both handlers stops an unloaded view's
                                                        // browser from pushing title and loading updates to
                                                        // the client service.
                                                        WebBrowser.LoadingStateChanged -= OnBrowserLoadingStateChanged;
                                                        WebBrowser.TitleChanged -= BrowserViewOnTitleChanged;
                                                    }));

        private void BrowserViewOnTitleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The returned task is not awaited, so the browser event handler returns at once.
            _clientService?.RefreshTitle(e.NewValue.ToString()).ConfigureAwait(false);
        }

        private void OnBrowserLoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
            _clientService?.RefreshLoadingState(e.IsLoading, e.CanGoBack, e.CanGoForward, e.CanReload).ConfigureAwait(false);
        }

        private class LifeSpanHandler : ILifeSpanHandler
        {
            private readonly IClientService _clientService;

            public LifeSpanHandler(IClientService clientService)
            {
                _clientService = clientService;
            }

            /// <summary>
            /// Every popup is cancelled: returning true stops CefSharp from creating it and
            /// newBrowser stays null, while the target URL goes to the client service to open in
            /// the system browser.
            /// </summary>
            public bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings,
                ref bool noJavascriptAccess, out IWebBrowser newBrowser)
            {
                newBrowser = null;
                _clientService?.OpenInSystemWebBrowser(targetUrl);
                return true;
            }

            public void OnAfterCreated(IWebBrowser browserControl, IBrowser browser)
            {

            }

            public bool DoClose(IWebBrowser browserControl, IBrowser browser)
            {
                return true;
            }

            public void OnBeforeClose(IWebBrowser browserControl, IBrowser browser)
            {

            }
        }

        private class ProxyRequestHandler : RequestHandler
        {
            readonly IProxySetting _proxySetting;

            public ProxyRequestHandler(IProxySetting proxySetting)
            {
                _proxySetting = proxySetting;
            }

            /// <summary>
            /// Only proxy challenges are answered; for a server challenge the callback is disposed
            /// and false declines to supply credentials.
            /// </summary>
            protected override bool GetAuthCredentials(IWebBrowser browserControl, IBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
            {
                if (!isProxy)
                {
                    callback.Dispose();
                    return false;
                }

                // Answers the proxy challenge with the user name and password of the setting given
                // to the constructor.
                callback.Continue(_proxySetting.UserName, _proxySetting.Password);
                return true;
            }
        }

        internal void ApplyProxy(ProxySetting proxySetting)
        {
            if (WebBrowser == null)
            {
                return;
            }

            // The handler is installed before the proxy preference changes, so authentication
            // challenges from the new proxy are answered with this setting's credentials.
            this.WebBrowser.RequestHandler = new ProxyRequestHandler(proxySetting);

            // Setup Proxy
            Cef.UIThreadTaskFactory.StartNew(delegate
            {
                // Request-context preferences are changed inside this task on Chromium's UI
                // thread, and apply to the context of this browser's host.
                var rc = this.WebBrowser.GetBrowser().GetHost().RequestContext;
                var value = new System.Collections.Generic.Dictionary<string, object>();
                switch (proxySetting?.Kind)
                {
                    case null:
                    case ProxyKind.NoProxy:
                        value = new System.Collections.Generic.Dictionary<string, object> { { "mode", "direct" } };
                        break;
                    case ProxyKind.Auto:
                        value = new System.Collections.Generic.Dictionary<string, object> { { "mode", "auto_detect" } };
                        break;
                    case ProxyKind.Manual:
                        value = new System.Collections.Generic.Dictionary<string, object>
                        {
                            { "mode", "fixed_servers" }, { "server", $"http://{proxySetting.Host}:{proxySetting.Port}" }
                        };
                        break;
                }
                rc.SetPreference("proxy", value, out string error);
            });
        }

        internal async Task LoadUrlAsync(IntPtr parent, string url)
        {
            // Both steps touch the native window and the WPF control, so they run on the main
            // thread, reparenting first and navigating after.
            await AsyncDispatcher.ExecuteOnMainThreadAsync(() =>
            {
                this.JunctionWindow(parent);
                this.LoadAddressBar(url);
            },true);
        }

        internal async Task ResetPageAsync()
        {
            // A null URL makes LoadAddressBar show the blank placeholder page.
            await AsyncDispatcher.ExecuteOnMainThreadAsync(() =>
            {
                this.LoadAddressBar(null);
            },true);
        }

        private void JunctionWindow(IntPtr parent)
        {
            // Change the parent
            _ = User32.SetParent(_hWnd, parent);

            // GetWindowRect gives screen coordinates, but only the width and height are used, so
            // the window is sized to the parent's outer size.
            _ = User32.GetWindowRect(parent, out var lpRect);

            // The extended style is overwritten with this fixed value, not combined with the
            // window's existing flags.
            User32.SetWindowLong(_hWnd, User32.WindowLongFlags.GWL_EXSTYLE, (IntPtr)0x00080020);

            // Coordinates are now relative to the new parent, so 0,0 puts the window at the
            // parent's top-left corner.
            _ = User32.MoveWindow(_hWnd, 0, 0, lpRect.Width, lpRect.Height, true);
        }

        private void LoadAddressBar(string url)
        {
            // A null or empty URL loads an empty page that has only a title, under a fixed base
            // URL, which is how the page is reset.
            if (string.IsNullOrEmpty(url))
            {
                WebBrowser?.LoadHtml("<html><head><title>lorneRix</title><head><body></body></html>","http://lorneRix/");
                return;
            }
              
            // The null-conditional call makes navigation a no-op before the view has supplied a
            // browser.
            WebBrowser?.Load(url);
        }

    }
}
