/*
 * Hosts a CefSharp WPF Chromium browser behind the IBrowserHost interface. The constructor exposes
 * a script bridge object, wires browser events to the host's own events, blocks popups and
 * installs a proxy credential handler. Once the browser reports it is initialized, the proxy
 * preference is applied on the CEF UI thread. Page messages arrive by two routes: the bridge
 * object's postMessage and CefSharp's JavascriptMessageReceived event. Both routes end in
 * HandleMessage. A region of alternate member names forwards to the primary members.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;

using CefSharp;
using CefSharp.Handler;
using CefSharp.JavascriptBinding;
using CefSharp.Wpf;

using garriTra.Models.Client;
using garriTra.Models.Helpers;
using garriTra.Models.Plugin;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Themes.Core;

using JetBrains.Annotations;

using MvvmCross;

namespace garriTra.Client.Core.Browser.Engines;

public class CefSharpBrowserHost : IBrowserHost, IDisposable
{
    private readonly ChromiumWebBrowser _browser;

    public CefSharpBrowserHost()
    {
        _browser = new ChromiumWebBrowser();
        _browser.JavascriptObjectRepository.NameConverter = new CamelCaseJavascriptNameConverter();
        // With the camel case converter, .NET members appear to page script in camelCase, so
        // PostMessage is called as postMessage. Async registration means each call returns a
        // promise in the page.
        // The same window.garriTra bridge as the DotNetBrowser host.
        _browser.JavascriptObjectRepository.Register("garriTra", new WebView(this), isAsync: true, options: null);

        _browser.JavascriptMessageReceived += OnJavascriptMessageReceived;
        _browser.LoadingStateChanged += OnLoadingStateChanged;
        _browser.TitleChanged += OnTitleChanged;
        _browser.LifeSpanHandler = new PopupBlockingLifeSpanHandler();

        // With no IProxyManager registered, defaultProxy stays null. SetProxy then selects direct
        // mode, and the credential handler declines every challenge.
        var hasResolver = Mvx.IoCProvider.TryResolve<IProxyManager>(out var proxyManager);
        var defaultProxy = hasResolver ? proxyManager.GetSystemProxy() : null;
        // This handler is replaced in SetProxy with one built from the same proxy.
        _browser.RequestHandler = new ProxyAuthRequestHandler(defaultProxy);
        _browser.IsBrowserInitializedChanged += OnInitializedChanged;

        void OnInitializedChanged(object? sender, DependencyPropertyChangedEventArgs args)
        {
            var isInitialized = (bool)args.NewValue;
            InitializedChanged?.Invoke(this, new IBrowserHost.InitializedChangedEventArgs(isInitialized));

            // The proxy is applied only on the transition to initialized. SetProxy reaches the
            // request context through GetBrowser, which has an underlying browser only after
            // initialization.
            if (!isInitialized)
            {
                return;
            }

            SetProxy(defaultProxy);
        }
    }

    public FrameworkElement BrowserView => _browser;

    public string Source => _browser.Address;

    public bool CanGoBack => _browser.CanGoBack;

    public bool CanGoForward => _browser.CanGoForward;

    // ReSharper disable once MemberCanBeMadeStatic.Local
    public Task InitializeView() => Task.CompletedTask;

    public event EventHandler<IBrowserHost.InitializedChangedEventArgs>? InitializedChanged;

    public event EventHandler<IBrowserHost.LoadingStateChangedEventArgs>? LoadingStateChanged;

    public event EventHandler<IBrowserHost.TitleTitleChangedEventArgs>? TitleChanged;

    public async Task Navigate(string url)
    {
        _browser.Load(url);
        // Load returns without waiting for the page. Completion is reported through
        // LoadingStateChanged instead.
        await Task.CompletedTask;
    }

    public async Task Reload(bool ignoreCache = false)
    {
        _browser.Reload(ignoreCache);
        await Task.CompletedTask;
    }

    public async Task GoBack()
    {
        _browser.Back();
        await Task.CompletedTask;
    }

    public async Task GoForward()
    {
        _browser.Forward();
        await Task.CompletedTask;
    }

    public async Task ClearCache()
    {
        // The DevTools client is disposed as soon as the clear call completes.
        using var devToolsClient = _browser.GetDevToolsClient();

        await devToolsClient.Network.ClearBrowserCacheAsync();
    }

    public async Task ShowDevTools()
    {
        _browser.ShowDevTools();
        await Task.CompletedTask;
    }

    public async Task SyncColorScheme(ColorVariation colorVariation)
    {
        using var devToolsClient = _browser.GetDevToolsClient();

        // The empty media type leaves the media type unemulated. Only the prefers-color-scheme
        // feature is overridden, using the enum member name in lower case, so a member named Dark
        // would be sent as dark.
        await devToolsClient.Emulation.SetEmulatedMediaAsync("",
            [
                new CefSharp.DevTools.Emulation.MediaFeature
                {
                    Name = "prefers-color-scheme",
                    Value = colorVariation.ToString().ToLower()
                }
            ]);
    }

    public async Task<string> ExecuteJavaScript(string javascript)
    {
        var data = await _browser.EvaluateScriptAsync(javascript);
        // The page's return value is turned into a JSON string for callers.
        return JsonHelper.Serialize(data.Result);
    }

    private void SetProxy(IProxySetting proxy)
    {
        // Swapping the handler makes proxy credentials follow the new setting before the
        // preference change takes effect.
        _browser.RequestHandler = new ProxyAuthRequestHandler(proxy);

        // CEF request-context preferences must be set on its UI thread, so the change is queued
        // there and SetProxy returns before it runs.
        Cef.UIThreadTaskFactory.StartNew(() =>
        {
            var requestContext = _browser.GetBrowser().GetHost().RequestContext;

            string error;

            // Any kind not matched below, and a Manual or Script setting with a blank server,
            // passes this empty dictionary to SetPreference.
            var options = new Dictionary<string, object>();

            // 代理
            switch (proxy?.Kind)
            {
                case null:
                case ProxyKind.None:
                    options = new Dictionary<string, object>
                    {
                        ["mode"] = "direct"
                    };
                    break;
                case ProxyKind.Manual:
                case ProxyKind.Script:
                    if (!string.IsNullOrWhiteSpace(proxy.Server))
                    {
                        // For example, Server "host" with Port 8080 gives the server string
                        // "host:8080".
                        options = new Dictionary<string, object>
                        {
                            ["mode"] = "fixed_servers",
                            ["server"] = $"{proxy.Server}:{proxy.Port}"
                        };
                    }
                    break;
            }

            requestContext.SetPreference("proxy", options, out error);
        });
    }

    private void OnJavascriptMessageReceived(object? sender, JavascriptMessageReceivedEventArgs e)
    {
        // The message sent by the page is converted to the typed Body before it is handed on.
        var body = e.ConvertMessageTo<INative.Body>();
        this.HandleMessage(body);
    }

    private void OnLoadingStateChanged(object? sender, LoadingStateChangedEventArgs e)
    {
        // The sender passed on is the ChromiumWebBrowser, not this host.
        LoadingStateChanged?.Invoke(sender, new IBrowserHost.LoadingStateChangedEventArgs(e.IsLoading));
    }

    private void OnTitleChanged(object? sender, DependencyPropertyChangedEventArgs e)
    {
        TitleChanged?.Invoke(sender, new IBrowserHost.TitleTitleChangedEventArgs(e.NewValue.ToString()));
    }

    #region Other names of the IBrowserHost members

    public FrameworkElement View => BrowserView;

    public string URL => Source;

    public Task Initialize() => InitializeView();

    /// <summary>
    /// Add and remove forward to InitializedChanged, so subscribers share one list under both
    /// names.
    /// </summary>
    public event EventHandler<IBrowserHost.InitializedChangedEventArgs> Initialized
    {
        add => InitializedChanged += value;
        remove => InitializedChanged -= value;
    }

    public Task LoadURL(string url) => Navigate(url);

    public Task SetTheme(ColorVariation colorVariation) => SyncColorScheme(colorVariation);

    public Task<string> ExecuteJavaScriptAsync(string javascript) => ExecuteJavaScript(javascript);

    #endregion

    #region IDisposable

    public void Dispose()
    {
        _browser.Dispose();
    }

    #endregion IDisposable

    /// <summary>
    /// This is the object page script sees as garriTra. Unlike OnJavascriptMessageReceived, its
    /// PostMessage serializes the body to JSON first.
    /// </summary>
    public class WebView(IBrowserHost browser)
    {
        public void PostMessage(object? body) => browser.HandleMessage(JsonHelper.Serialize(body));
    }

    #region 弹出窗口

    /// <summary>
    /// Returning true from OnBeforePopup stops the popup window from being created. Http and https
    /// targets are opened through MetroViewModelHelper instead, and the returned task is discarded.
    /// Popups to other schemes are dropped.
    /// </summary>
    private class PopupBlockingLifeSpanHandler : ILifeSpanHandler
    {
        public bool OnBeforePopup([NotNull] IWebBrowser chromiumWebBrowser, [NotNull] IBrowser browser,
            [NotNull] IFrame frame,
            string? targetUrl, string? targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture,
            [NotNull] IPopupFeatures popupFeatures,
            [NotNull] IWindowInfo windowInfo, [NotNull] IBrowserSettings settings, ref bool noJavascriptAccess,
            out IWebBrowser? newBrowser)
        {
            newBrowser = null;

            if (IsWebUrl(targetUrl))
            {
                _ = MetroViewModelHelper.OpenUrl(targetUrl);
            }

            return true;
        }

        private static bool IsWebUrl(string? url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out var uri)
                   && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        public void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }

        public bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            return true;
        }

        public void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
        }
    }

    #endregion 弹出窗口

    #region 代理

    private class ProxyAuthRequestHandler(IProxySetting proxy) : RequestHandler
    {
        private readonly IProxySetting _proxy = proxy;

        /// <summary>
        /// Challenges from ordinary sites, or any challenge when no proxy is set, are refused. The
        /// callback is disposed and false is returned. Proxy challenges are answered with the
        /// stored account and password.
        /// </summary>
        protected override bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string? originUrl,
            bool isProxy, string? host, int port, string? realm, string? scheme, IAuthCallback callback)
        {
            if (!isProxy || _proxy == null)
            {
                callback.Dispose();
                return false;
            }

            callback.Continue(_proxy.Account, _proxy.Password);

            return true;
        }
    }

    #endregion 代理
}
