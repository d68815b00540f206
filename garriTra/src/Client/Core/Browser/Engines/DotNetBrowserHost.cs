using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using DotNetBrowser.Engine;
using DotNetBrowser.Handlers;
using DotNetBrowser.Js;
using DotNetBrowser.Js.Collections;
using DotNetBrowser.Navigation.Events;
using DotNetBrowser.Wpf;
using garriTra.Models.Client;
using garriTra.Models.Helpers;
using garriTra.Models.Plugin;
using garriTra.Themes.Core;

namespace garriTra.Client.Core.Browser.Engines
{
    public class DotNetBrowserHost : IBrowserHost, IDisposable
    {
        private readonly DotNetBrowser.Browser.IBrowser _browser;
        private readonly DotNetBrowser.Wpf.BrowserView _browserView;
        
        
        /// <summary>
        /// 网页可交互以后触发
        /// </summary>
        public event EventHandler<IBrowserHost.InitializedChangedEventArgs> InitializedChanged;

        /// <summary>加载状态变化时触发</summary>
        public event EventHandler<IBrowserHost.LoadingStateChangedEventArgs> LoadingStateChanged;

        /// <summary>网页标题变化时触发</summary>
        public event EventHandler<IBrowserHost.TitleTitleChangedEventArgs> TitleChanged;

        /// <summary>
        /// The browser comes from the shared engine, but the view stays empty until InitializeView
        /// binds it.
        /// </summary>
        public DotNetBrowserHost(IEngine engine)
        {
            _browserView = new BrowserView();
            _browser = engine.CreateBrowser();
        }

        public FrameworkElement BrowserView => _browserView;

        public async Task InitializeView()
        {
            // The view is bound to the browser first, and the handlers and events are set up
            // afterwards, before InitializedChanged is raised.
            _browserView.InitializeFrom(_browser);
            
            // Closing every context menu request means no right-click menu is ever shown.
            _browser.ShowContextMenuHandler = new Handler<DotNetBrowser.Browser.Handlers.ShowContextMenuParameters, DotNetBrowser.Browser.Handlers.ShowContextMenuResponse>(p => DotNetBrowser.Browser.Handlers.ShowContextMenuResponse.Close());
            _browser.Passwords.SavePasswordHandler = new Handler<DotNetBrowser.Passwords.Handlers.SavePasswordParameters, DotNetBrowser.Passwords.Handlers.SavePasswordResponse>(p => DotNetBrowser.Passwords.Handlers.SavePasswordResponse.Ignore);
            _browser.UserDataProfiles.SaveUserDataProfileHandler = new Handler<DotNetBrowser.UserData.Handlers.SaveUserDataProfileParameters, DotNetBrowser.UserData.Handlers.SaveUserDataProfileResponse>(p => DotNetBrowser.UserData.Handlers.SaveUserDataProfileResponse.Decline);
            _browser.CreditCards.SaveCreditCardHandler = new Handler<DotNetBrowser.Card.Handlers.SaveCreditCardParameters, DotNetBrowser.Card.Handlers.SaveCreditCardResponse>(p => DotNetBrowser.Card.Handlers.SaveCreditCardResponse.Decline);
            // Every popup request is suppressed, so links that open a new window do nothing. The
            // one-second delay task has no effect on what is returned.
            _browser.CreatePopupHandler = new Handler<DotNetBrowser.Browser.Handlers.CreatePopupParameters, DotNetBrowser.Browser.Handlers.CreatePopupResponse>((parameters =>
            {
                Task.Run(async () =>
                {
                    await Task.Delay(1000);
                });

                return DotNetBrowser.Browser.Handlers.CreatePopupResponse.Suppress();
            }));
            _browser.ConvertJsNameHandler = new Handler<DotNetBrowser.Frames.Handlers.ConvertJsNameParameters, DotNetBrowser.Frames.Handlers.ConvertJsNameResponse>(a => DotNetBrowser.Frames.Handlers.ConvertJsNameResponse.Default);
            _browser.InjectJsHandler = new Handler<DotNetBrowser.Browser.Handlers.InjectJsParameters>(OnInjectJs);
            
            // Drops the first history entry when the current entry is the first one and its URL
            // equals the exact text "zh-CHS", so that entry cannot be reached by going back.
            if (_browser.Navigation.CurrentEntryIndex == 0 && _browser.Navigation.CurrentEntry.Url == "zh-CHS")
            {
                _browser.Navigation.RemoveEntryAt(0);
            }
            
            // 注册页面状态更改事件
            _browser.Navigation.LoadStarted += OnLoadStarted;
            _browser.Navigation.LoadFinished += OnLoadFinished;
            _browser.TitleChanged += OnTitleChanged;

            InitializedChanged?.Invoke(this, new IBrowserHost.InitializedChangedEventArgs(true));
            await Task.CompletedTask;
        }

        public string Source => _browser.Url;

        public bool CanGoBack => _browser.Navigation.CanGoBack();

        public bool CanGoForward => _browser.Navigation.CanGoForward();

        public async Task Navigate(string url)
        {
            await _browser.Navigation.LoadUrl(url);
        }

        public async Task Reload(bool ignoreCache = false)
        {
            if (ignoreCache)
            {
                await _browser.Navigation.ReloadIgnoringCache();
            }
            else
            {
                await _browser.Navigation.Reload();
            }
        }

        public async Task GoBack()
        {
            await _browser.Navigation.GoBack();
        }

        public async Task GoForward()
        {
            await _browser.Navigation.GoForward();
        }

        public async Task ClearCache()
        {
            // Clears the disk cache of the engine's default profile, so every browser on that
            // engine is affected, not only this host.
            await _browser.Engine.Profiles.Default.HttpCache.ClearDiskCache();
        }

        public async Task ShowDevTools()
        {
            _browser.DevTools.Show();
            await Task.CompletedTask;
        }

        public async Task<string> ExecuteJavaScript(string javascript)
        {
            // Results come back as text. Null, or the literal text "undefined" after trimming,
            // becomes null, so a script with no return value gives null and not that word.
            var rsp = await _browser.MainFrame.ExecuteJavaScript<object>(javascript, false);
            var resultStr = rsp?.ToString()?.Trim();
            if (resultStr == null || resultStr == "undefined")
            {
                return null;
            }

            return resultStr;
        }

        /// <summary>
        /// Only the browser is disposed. The engine belongs to the caller and is left running.
        /// </summary>
        public void Dispose()
        {
            _browser.Dispose();
        }

        /// <summary>
        /// js交互支持
        /// </summary>
        public class WebView
        {
            private readonly IBrowserHost _browser;

            public WebView(IBrowserHost browser)
            {
                _browser = browser;
            }

            public void PostMessage(IJsObject message)
            {
                // The page's message object is read as plain values and handed to NativeHelper,
                // which answers through the message's callback.
                _browser.HandleMessage(JsonHelper.Serialize(ToNativeValue(message)));
            }

            /// <summary>
            /// 获得js对象的对象数据
            /// </summary>
            internal static object ToNativeValue(IJsObject jsObject) => ConvertJsValue(jsObject);

            /// <summary>
            /// 把js返回的值，包装一层
            /// </summary>
            internal static object ConvertJsValue(object value) => value switch
            {
                IJsArray jsArray => ConvertJsArrayToList(jsArray),
                IJsObject jsObject => ConvertJsObjectToDictionary(jsObject),
                _ => value
            };

            /// <summary>
            /// Converts nested values recursively, so arrays become lists and objects become
            /// dictionaries at every depth. Other values are returned unchanged.
            /// </summary>
            internal static List<object> ConvertJsArrayToList(IJsArray jsArray) =>
                jsArray.Select(ConvertJsValue).ToList();

            /// <summary>
            /// Each property name becomes a dictionary key. Nested objects are converted on the
            /// same pass.
            /// </summary>
            internal static Dictionary<string, object> ConvertJsObjectToDictionary(IJsObject jsObject) =>
                jsObject.Properties.Names.ToDictionary(s => s, s => ConvertJsValue(jsObject.Properties[s]));
        }

        #region Other names of the IBrowserHost members

        public FrameworkElement View => BrowserView;

        public string URL => Source;

        public Task Initialize() => InitializeView();

        public event EventHandler<IBrowserHost.InitializedChangedEventArgs> Initialized
        {
            add => InitializedChanged += value;
            remove => InitializedChanged -= value;
        }

        public Task LoadURL(string url) => Navigate(url);

        public Task SetTheme(ColorVariation colorVariation) => SyncColorScheme(colorVariation);

        public Task<string> ExecuteJavaScriptAsync(string javascript) => ExecuteJavaScript(javascript);

        #endregion
        
        #region 方法

        /// <summary>
        /// Scripts can only see the bridge if it is attached before the page's own scripts run,
        /// which is why this is wired to the inject hook and not to load finished.
        /// </summary>
        private void OnInjectJs(DotNetBrowser.Browser.Handlers.InjectJsParameters parameters)
        {
            // Runs only for the main frame, and exposes one bridge object as both
            // window.garriTra and console.garriTra. It blocks on .Result, so the injection waits
            // until the frame returns its window object.
            if (!parameters.Frame.IsMain)
            {
                return;
            }

            var webView = new DotNetBrowserHost.WebView(this);

            IJsObject windowObject = parameters.Frame.ExecuteJavaScript<IJsObject>("window", false).Result;
            windowObject.Properties["garriTra"] = webView;
            ((IJsObject) windowObject.Properties["console"]).Properties["garriTra"] = webView;
        }
        
        private void OnLoadStarted(object sender, LoadStartedEventArgs e)
        {
            this.LoadingStateChanged?.Invoke(this,
                new IBrowserHost.LoadingStateChangedEventArgs (true));
        }

        private void OnLoadFinished(object sender, LoadFinishedEventArgs e)
        {
            this.LoadingStateChanged?.Invoke(this,
                new IBrowserHost.LoadingStateChangedEventArgs (false));
        }

        private void OnTitleChanged(object sender, DotNetBrowser.Browser.Events.TitleChangedEventArgs e)
        {
            this.TitleChanged?.Invoke(this,
                new IBrowserHost.TitleTitleChangedEventArgs (e.Title));
        }

        public async Task SyncColorScheme(ColorVariation colorVariation)
        { 
            // Any variation other than Light, including values added later, falls back to Dark.
            _browser.Settings.PreferredColorScheme = colorVariation == ColorVariation.Light
                ? DotNetBrowser.Browser.PreferredColorScheme.Light
                : DotNetBrowser.Browser.PreferredColorScheme.Dark;
            await Task.CompletedTask;
        }
        #endregion
        
    }
}
