/*
 * Hosts a CefSharp browser in a WPF window. When the view loads, it hands the browser control to
 * this view model, which installs handlers and subscribes to load, title and JavaScript binding
 * events. InitializeViewModel resolves the hosting MetroWindow and builds a NativeBound object
 * that the page reaches as "native" to resize the window or push messages to the client service.
 * Show and Hide toggle the window and navigate on the UI thread, and closing the window only hides
 * it. Opening the page in the system browser makes the client service start listening for
 * messages, and a reload or hiding stops it again.
 */
using System;
using System.Threading.Tasks;
using CefSharp;
using CefSharp.Event;
using CefSharp.ModelBinding;
using CefSharp.Wpf;
using garriTra.Client.Shared;
using garriTra.Models.Event;
using garriTra.Theme.Extensions.Mvx.Presenters;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using JetBrains.Annotations;
using MahApps.Metro.Controls;
using MvvmCross;
using MvvmCross.Commands;
using System.Windows;
using garriTra.Theme.Extensions.Properties;

namespace garriTra.Client.WebBrowser.ViewModels
{
    public class CefSharpBrowserViewModel : WebBrowserViewModel
    {
        #region Fields

        /// <summary>
        /// Used to open URLs in the system browser, forward page messages and start or stop message
        /// listening; it is also passed on to LifeSpanHandler.
        /// </summary>
        private readonly IClientService _clientService;
        [CanBeNull] private IMvxCommand _forceReloadCommand;
        private bool _isBusy;
        private bool _isLoading;
        private bool _isTopmost;
        /// <summary>
        /// Created in InitializeViewModel and registered into the page under the name "native"; if
        /// it is still null at registration time, null is registered.
        /// </summary>
        [CanBeNull] private NativeBound _nativeBound;
        [CanBeNull] private IMvxCommand _openSystemWebBrowserCommand;
        /// <summary>
        /// Stays null until the view's Loaded event passes the control in, which is why most uses
        /// go through a null-conditional call.
        /// </summary>
        [CanBeNull] private ChromiumWebBrowser _webBrowser;
        [CanBeNull] private MvxCommand<RoutedEventArgs> _webBrowserLoadedCommand;
        /// <summary>
        /// Stays null when the presenter yields no window or a view that is not a MetroWindow.
        /// </summary>
        [CanBeNull] private MetroWindow _window;

        #endregion

        public CefSharpBrowserViewModel(IClientService clientService)
        {
            Header = Resources.lorneRix;
            _clientService = clientService;
            // The window's Topmost is changed only through this property's setter and temporarily
            // during Show.
            _isTopmost = true;
        }

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the web browser is loading some stuff.
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value, nameof(IsLoading));
        }

        /// <summary>
        /// Gets or sets a value indicating whether the web browser is topmost.
        /// </summary>
        public bool IsTopmost
        {
            get => _isTopmost;
            set
            {
                SetProperty(ref _isTopmost, value, nameof(IsTopmost));
                // Assumes InitializeViewModel found a MetroWindow; with _window null, setting this
                // property throws.
                _window!.Topmost = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the web browser is busy.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value, nameof(IsBusy));
        }

        /// <summary>
        /// Gets the web browser loaded command.
        /// It will be triggered when the web browser is loaded.
        /// </summary>
        public IMvxCommand<RoutedEventArgs> WebBrowserLoadedCommand => _webBrowserLoadedCommand ??=
            new MvxCommand<RoutedEventArgs>(obj =>
            {
                // Any event source other than a ChromiumWebBrowser leaves the browser unconfigured
                // and unsubscribed.
                _webBrowser = obj.Source as ChromiumWebBrowser;

                if (_webBrowser == null)
                {
                    return;
                }

                // Init the web browser settings
                var requestHandler = new RequestHandler();
                _webBrowser.RequestHandler = requestHandler;

                var lifeSpanHandler = new LifeSpanHandler(_clientService);
                // Popup requests are sent to the system browser through the client service instead
                // of opening new browser windows.
                _webBrowser.LifeSpanHandler = lifeSpanHandler;

                // Events
                _webBrowser.FrameLoadStart += OnWebBrowserFrameLoadStart;
                _webBrowser.FrameLoadEnd += OnWebBrowserFrameLoadEnd;
                _webBrowser.TitleChanged += OnWebBrowserTitleChanged;
                // The page's binding requests arrive at OnJavascriptObjectRepositoryResolveObject,
                // which registers _nativeBound.
                _webBrowser.JavascriptObjectRepository.ResolveObject += OnJavascriptObjectRepositoryResolveObject;
            });

        /// <summary>
        /// Open in the system web browser command.
        /// It will open the current URL via the current browser.
        /// </summary>
        public IMvxCommand OpenSystemWebBrowserCommand =>
            _openSystemWebBrowserCommand ??= new MvxCommand(OnOpenSystemWebBrowserCommand);

        /// <summary>
        /// Gets the force reload command which will simply reload the current page without using the cache.
        /// </summary>
        public IMvxCommand ForceReloadCommand => _forceReloadCommand ??= new MvxCommand(OnForceReloadCommand);

        #endregion

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            // Stays true until the first main-frame load end clears it.
            IsLoading = true;
            // Init Window
            _window = Mvx.IoCProvider.Resolve<IMetroMvxWpfViewPresenter>()
                .GetHWndWindow(this)?.View as MetroWindow;

            if (_window != null)
            {
                // Closing is intercepted so the window is hidden and reused rather than destroyed.
                _window.Closing += OnWindowClosing;
            }

            // Init native bound, will be injected into the browser
            _nativeBound = Mvx.IoCProvider.IoCConstruct<NativeBound>();
            if (_nativeBound != null)
            {
                _nativeBound.SizeChanged += OnNativeBoundSizeChanged;
                _nativeBound.MessageReceived += OnNativeBoundMessageReceived;
            }
        }

        /// <summary>
        /// Handlers added by WebBrowserLoadedCommand are removed only if a browser was captured.
        /// </summary>
        public override Task FinalizeViewModel()
        {
            if (_window != null)
            {
                _window.Closing -= OnWindowClosing;
            }

            if (_webBrowser != null)
            {
                _webBrowser.FrameLoadStart -= OnWebBrowserFrameLoadStart;
                _webBrowser.FrameLoadEnd -= OnWebBrowserFrameLoadEnd;
                _webBrowser.TitleChanged -= OnWebBrowserTitleChanged;
                _webBrowser.JavascriptObjectRepository.ResolveObject -= OnJavascriptObjectRepositoryResolveObject;
            }

            if (_nativeBound != null)
            {
                _nativeBound.SizeChanged -= OnNativeBoundSizeChanged;
                _nativeBound.MessageReceived -= OnNativeBoundMessageReceived;
            }

            return base.FinalizeViewModel();
        }

        #region Override Methods

        public override Task ExecuteReloadCommand()
        {
            // Ends the busy state set by OnOpenSystemWebBrowserCommand; message listening stops
            // because the page is back in the embedded browser.
            IsBusy = false;

            _webBrowser?.WebBrowser?.Reload();
            _clientService.StopListenMessage();

            return Task.CompletedTask;
        }

        #endregion

        #region Event Handlers

        private void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancels the close so the window survives; Hide is started without being awaited.
            e.Cancel = true;
            Hide().ConfigureAwait(false);
        }

        private void OnOpenSystemWebBrowserCommand()
        {
            // IsBusy stays true until the next main-frame load end or reload. Before the hand-off,
            // the window shrinks around its centre to fit a 400x300 content area.
            IsBusy = true;
            ResetBounds(new Size(400, 300));
            OpenInSystemWebBrowser();
        }

        private void OnForceReloadCommand()
        {
            // Copied to a local so the null checks and the reload use the same reference.
            var browser = _webBrowser;
            if (browser == null)
            {
                return;
            }

            var webBrowser = browser.WebBrowser;
            if (webBrowser == null)
            {
                return;
            }

            // Passing true bypasses the cache, unlike the plain Reload in ExecuteReloadCommand.
            webBrowser.Reload(true);
        }

        private void OnJavascriptObjectRepositoryResolveObject(object sender, JavascriptBindingEventArgs e)
        {
            var repo = e.ObjectRepository;
            // Only "native" is served; other names are left unregistered.
            if (e.ObjectName != "native")
            {
                return;
            }

            var bindOptions = new BindingOptions
            {
                CamelCaseJavascriptNames = true,
                Binder = new DefaultBinder(new DefaultFieldNameConverter())
            };
            // With camel-case names, the page calls native.setSize(w, h) and
            // native.pushMessage(text). The true argument registers the object for async binding,
            // so these calls return promises.
            repo.Register("native", _nativeBound, true, bindOptions);
        }

        private void OnWebBrowserFrameLoadStart(object sender, FrameLoadStartEventArgs e)
        {
            // Subframe loads such as iframes leave the loading flag untouched.
            if (e.Frame.IsMain)
            {
                IsLoading = true;
            }
        }

        private void OnWebBrowserFrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            if (e.Frame.IsMain)
            {
                // Gives the browser keyboard focus once the main frame finishes and clears both
                // flags.
                _webBrowser!.GetBrowserHost().SetFocus(true);

                IsBusy = false;
                IsLoading = false;
            }
        }

        private void OnWebBrowserTitleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            AsyncDispatcher.ExecuteOnMainThreadAsync(() => { Header = e.NewValue.ToString(); });
        }

        private void OnNativeBoundSizeChanged(object sender, EventArgs<Size> e)
        {
            // Size requests from the page are ignored when there is no window to resize.
            if (_window == null)
            {
                return;
            }

            var size = e.Value;
            ResetBounds(size);
        }

        private void OnNativeBoundMessageReceived(object sender, EventArgs<string> e)
        {
            var message = e.Value;
            // Null, empty or whitespace-only messages are dropped before reaching the client
            // service.
            if (string.IsNullOrWhiteSpace(message))
            {
                return;
            }

            _clientService.PushMessage(message);
        }

        #endregion

        #region Method

        public override async Task Show(string url)
        {
            await base.Show(url);

            await AsyncDispatcher.ExecuteOnMainThreadAsync(() =>
            {
                if (_window != null)
                {
                    // Topmost is forced on so Show and Activate bring the window to the front,
                    // then restored to the IsTopmost setting.
                    var currentTopmost = IsTopmost;
                    _window.Topmost = true;
                    _window.Show();
                    _window.Activate();
                    _window.Topmost = currentTopmost;
                }

                // Navigation happens even when no window was found.
                LoadUrl(url);
            });
        }

        public override async Task Hide()
        {
            await AsyncDispatcher.ExecuteOnMainThreadAsync(() =>
            {
                _window?.Hide();

                // A null URL loads the placeholder page, replacing whatever was displayed.
                LoadUrl(null);
                _clientService.StopListenMessage();
            });
        }

        #endregion

        #region Private Methods

        private void ResetBounds(Size size)
        {
            // Queued on the UI thread and not awaited. _window is used without a null check, so
            // callers need a window.
            AsyncDispatcher.ExecuteOnMainThreadAsync(() =>
            {
                var windowWidth = size.Width + 2;
                var windowHeight = size.Height + _window.TitleBarHeight + 2;
                // Worked example for a 400x300 request with a title bar of 30 on a 602x432 window:
                // the new size is 402x332, Left increases by 100 and Top increases by 50, keeping
                // the window centred.
                _window.Left -= (windowWidth - _window.ActualWidth) / 2;
                _window.Top -= (windowHeight - _window.ActualHeight) / 2;
                _window.Width = windowWidth;
                _window.Height = windowHeight;
            });
        }

        private void LoadUrl([CanBeNull] string url)
        {
            try
            {
                // A null or empty URL loads a blank HTML page titled with the header resource,
                // under a base URL built from the same string.
                if (string.IsNullOrEmpty(url))
                {
                    // Load empty page when url is empty
                    _webBrowser?.LoadHtml(
                        "<html><head><title>" + Resources.lorneRix + "</title><head><body></body></html>",
                        "http://" + Resources.lorneRix + "/");
                }
                else
                {
                    _webBrowser?.Load(url);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "fail to navigate url");

                // A failed navigation falls back to the system browser, using the browser's
                // current Address rather than the requested URL.
                OpenInSystemWebBrowser();
            }
        }

        private void OpenInSystemWebBrowser()
        {
            // The browser's current address is used; nothing happens before any address exists.
            var url = _webBrowser?.Address;
            if (string.IsNullOrWhiteSpace(url))
            {
                return;
            }

            _clientService.OpenInSystemWebBrowser(url);
            // Listening continues until Hide or ExecuteReloadCommand stops it.
            _clientService.StartListenMessage();
        }

        #endregion
    }
}
