/*
 * Wraps a WPF WebView2 control behind the IBrowserHost interface. The constructor only creates the
 * control and picks a user-data folder. InitializeView must run next: it builds a WebView2
 * environment from proxy and autoplay command-line switches and a runtime folder chosen by
 * processor architecture, then applies settings and wires the core events. The commands run on the
 * control's dispatcher through CoreWebView2, so they depend on initialization having finished;
 * only Navigate uses a null-conditional call on the core. Title changes, navigation start and
 * completion, and web messages are relayed outward, and a second group of members exposes the same
 * operations under alternate interface names.
 */
using garriTra.Models.Client;
using garriTra.Models.Plugin;
using garriTra.Themes.Core;
using Microsoft.Extensions.Logging;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using MvvmCross;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Vanara.PInvoke;

namespace garriTra.Client.Core.Browser.Engines
{
    public class WebView2Host : IBrowserHost, IDisposable
    {
        private readonly WebView2 _browser;
        private readonly string _userDataFolder;
        private readonly BrowserEngine _engine;

        #region Initialize & Finalize

        public WebView2Host(BrowserEngine engine)
        {
            if (engine == null)
                throw new ArgumentNullException(nameof(engine));
            _engine = engine;
            // A relative path made of the engine tag plus "html"; it is passed as the user-data
            // folder when the environment is created.
            _userDataFolder = Path.Combine(engine.GetEngineTag(), "html");
            _browser = new WebView2();
        }
        public FrameworkElement BrowserView => _browser;

        public async Task InitializeView()
        {
            try
            {
                // Despite its name, this accumulates the additional browser arguments handed to
                // CoreWebView2EnvironmentOptions. Each fragment ends in a space so that later
                // concatenations stay separated.
                string browserExecutableFolder = string.Empty;
                // If no IProxyManager is registered, manager stays null, so proxyManager is null
                // and the switch below takes the default branch with no proxy arguments.
                Mvx.IoCProvider.TryResolve<IProxyManager>(out var manager);
                var proxyManager = manager?.GetProxySetting();
                string proxySetting;
                switch (proxyManager?.Kind)
                {
                    case ProxyKind.Off:
                        proxySetting = "PROXY_OFF_ARGUMENT ";
                        break;
                    case ProxyKind.PAC:
                    case ProxyKind.Manual:
                        // PAC and Manual both use host and port. For example, Host "h" with Port
                        // 8080 yields --proxy-server="h:8080" followed by a bypass list of
                        // <local>.
                        proxySetting = !string.IsNullOrEmpty(proxyManager.Host) ? string.Format("--proxy-server=\"{0}:{1}\" --proxy-bypass-list=\"<local>\" ", proxyManager.Host, proxyManager.Port) : "PROXY_NO_HOST_ARGUMENT ";
                        break;
                    default:
                        proxySetting = string.Empty;
                        break;
                }
                browserExecutableFolder = string.Concat(browserExecutableFolder, proxySetting);

                browserExecutableFolder = string.Concat(browserExecutableFolder, "--autoplay-policy=no-user-gesture-required ");
                string arch;
                // The reported architecture picks the Lib subfolder name. Any other architecture
                // throws, which the catch below reports to the engine before rethrowing.
                Kernel32.GetSystemInfo(out var systemInfo);
                switch (systemInfo.wProcessorArchitecture)
                {
                    case Vanara.PInvoke.ProcessorArchitecture.PROCESSOR_ARCHITECTURE_INTEL:
                        arch = "x86";
                        break;
                    case Vanara.PInvoke.ProcessorArchitecture.PROCESSOR_ARCHITECTURE_AMD64:
                        arch = "x64";
                        break;
                    case Vanara.PInvoke.ProcessorArchitecture.PROCESSOR_ARCHITECTURE_ARM64:
                        arch = "arm64";
                        break;
                    default:
                        throw (new InvalidOperationException("Currently only supports x86 or x64 or arm64 architecture"));
                }

                // Looks for Lib\<arch>\WebView2 under ProgramDataFolder first, then under the
                // assemblies folder, and takes the first one that exists. If neither exists,
                // browserFolder is null and CreateAsync falls back to an installed WebView2
                // runtime.
                var browserFolder = new[] { BrowserEngine.ProgramDataFolder, _engine.GetAssembliesFolder() }.Select(folder => Path.Combine(folder, Path.Combine("Lib", arch, "WebView2"))).Where(folder => Directory.Exists(folder)).FirstOrDefault();
                var options = new CoreWebView2EnvironmentOptions(browserExecutableFolder);
                var environment = await CoreWebView2Environment.CreateAsync(browserFolder, _userDataFolder, options);
                // CoreWebView2 stays null until this await completes, so all settings and event
                // wiring must follow it.
                await _browser.EnsureCoreWebView2Async(environment);
                _browser.AllowExternalDrop = true;
                var webCore = _browser.CoreWebView2;
                webCore.Settings.AreDevToolsEnabled = false;
                webCore.Settings.IsZoomControlEnabled = false;
                webCore.Settings.IsBuiltInErrorPageEnabled = false;
                webCore.Settings.IsWebMessageEnabled = true;

                // Registered once here, the script runs in every new document before its own
                // scripts and assumes the document has a head element.
                await webCore.AddScriptToExecuteOnDocumentCreatedAsync("const style = document.createElement('style'); style.innerText = 'body { overflow: overlay; }'; document.getElementsByTagName('head')[0].appendChild(style);");
                // Marking the request handled suppresses the popup window; the target is loaded in
                // this same control without awaiting the navigation.
                webCore.NewWindowRequested += (s, e) =>
                {
                    e.Handled = true;
                    _ = Navigate(e.Uri);
                };
                // Setting Default keeps WebView2's normal handling for certificate errors.
                webCore.ServerCertificateErrorDetected += (s, e) =>
                {
                    e.Action = CoreWebView2ServerCertificateErrorAction.Default;
                };
                webCore.PermissionRequested += (s, e) =>
                {
                    e.State = CoreWebView2PermissionState.Default;
                };
                // The proxy credentials are supplied to every basic-auth challenge, not only proxy
                // ones. With no proxy settings, the response is left untouched.
                webCore.BasicAuthenticationRequested += (s, e) =>
                {
                    if (proxyManager == null) return;
                    e.Response.UserName = proxyManager.UserName;
                    e.Response.Password = proxyManager.Password;
                };
                webCore.WebMessageReceived += (s, e) =>
                {
                    OnBrowserMessageReceived((string)e.WebMessageAsJson);
                };
                webCore.DocumentTitleChanged += (s, e) =>
                {
                    TitleChanged?.Invoke(s, new IBrowserHost.TitleTitleChangedEventArgs(webCore.DocumentTitle));
                };
                webCore.NavigationStarting += BrowserNavigationStarting;
                webCore.NavigationCompleted += BrowserNavigationCompleted;
                // Raised only after every step above has succeeded; a failure skips it and goes to
                // the catch.
                InitializedChanged?.Invoke(this, new IBrowserHost.InitializedChangedEventArgs(true));
            }
            catch (Exception ex)
            {
                // The engine is told about the failure, and the rethrow makes the caller's await
                // fault as well.
                _engine.RaiseCrash(ex);
                throw;
            }
        }
        /// <summary>
        /// Reads through CoreWebView2, so it requires InitializeView to have completed.
        /// </summary>
        public string Source => _browser.CoreWebView2.Source;
        public bool CanGoBack => _browser.CanGoBack;
        public bool CanGoForward => _browser.CanGoForward;
        #endregion

        #region Event Handling

        public event EventHandler<IBrowserHost.InitializedChangedEventArgs> InitializedChanged;
        public event EventHandler<IBrowserHost.LoadingStateChangedEventArgs> LoadingStateChanged;
        public event EventHandler<IBrowserHost.TitleTitleChangedEventArgs> TitleChanged;

        #endregion

        #region Commands
        public async Task Navigate(string url)
        {
            // Dispatcher.Invoke blocks the caller until the UI thread has started the navigation.
            // The returned task is already complete and does not track page loading.
            _browser.Dispatcher.Invoke(() =>
            {
                _browser.CoreWebView2?.Navigate(url);
            });
            await Task.CompletedTask;
        }
        public async Task Reload(bool ignoreCache = false)
        {
            _browser.Dispatcher.Invoke(() =>
            {
                _browser.CoreWebView2.Reload();
            });
            await Task.CompletedTask;
        }
        public async Task GoBack()
        {
            _browser.Dispatcher.Invoke(() =>
            {
                _browser.CoreWebView2.GoBack();
            });
            await Task.CompletedTask;
        }
        public async Task GoForward()
        {
            _browser.Dispatcher.Invoke(() =>
            {
                _browser.CoreWebView2.GoForward();
            });
            await Task.CompletedTask;
        }
        public async Task ClearCache()
        {
            // Invoke<Task> starts ClearBrowsingData on the UI thread and hands back its task,
            // which is awaited here without returning to the UI context.
            await _browser.Dispatcher.Invoke<Task>(ClearBrowsingData).ConfigureAwait(false);
        }
        public Task ShowDevTools()
        {
            _browser.Dispatcher.Invoke(() =>
            {
                _browser.CoreWebView2.OpenDevToolsWindow();
            });
            return Task.CompletedTask;
        }
        public async Task<string> ExecuteJavaScript(string javascript)
        {
            var result = default(string);
            // The lambda returns Task<string>, which is awaited so that result is assigned before
            // it is examined.
            await _browser.Dispatcher.Invoke(async () =>
            {
                result = await _browser.CoreWebView2.ExecuteScriptAsync(javascript).ConfigureAwait(false);
                return result;
            }).ConfigureAwait(false);
            // ExecuteScriptAsync returns JSON text, so a script yielding 5 gives "5" and a string
            // gives its quoted form. A result of "true" is mapped to null, as is a null reference.
            return result == null || result == "true" ? null : result;
        }
        public void Dispose()
        {
            _browser.Dispose();
        }
        #endregion

        #region Other names of the IBrowserHost members

        /// <summary>
        /// These members forward to the ones above, so both names reach the same behavior and
        /// events.
        /// </summary>
        public FrameworkElement View => BrowserView;

        public string URL => Source;

        public Task Initialize() => InitializeView();

        /// <summary>
        /// The accessors forward to InitializedChanged, so a handler added under either name is
        /// raised by the single invocation in InitializeView.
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

        #region Private Methods

        /// <summary>
        /// Only Dark maps to the dark scheme; every other ColorVariation value selects Light. The
        /// setting applies to the profile, and reaching it requires initialization.
        /// </summary>
        public async Task SyncColorScheme(ColorVariation colorVariation)
        {
            var webview = _browser.CoreWebView2.Profile;
            webview.PreferredColorScheme = (colorVariation == ColorVariation.Dark) ? CoreWebView2PreferredColorScheme.Dark : CoreWebView2PreferredColorScheme.Light;
            await Task.CompletedTask;
        }

        private void OnBrowserMessageReceived(string webMessageAsJson)
        {
            this.HandleMessage(webMessageAsJson);
        }

        /// <summary>
        /// Signals loading true when a navigation begins. The completion handler below signals
        /// false whether or not the navigation succeeded, because IsSuccess is not checked.
        /// </summary>
        private void BrowserNavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            LoadingStateChanged?.Invoke(sender, new IBrowserHost.LoadingStateChangedEventArgs(true));
        }
        private void BrowserNavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            LoadingStateChanged?.Invoke(sender, new IBrowserHost.LoadingStateChangedEventArgs(false));
        }

        /// <summary>
        /// Clears only the AllDomStorage data kinds from the profile. It must run on the UI thread,
        /// which ClearCache arranges.
        /// </summary>
        private async Task ClearBrowsingData()
        {
            await _browser.CoreWebView2.Profile.ClearBrowsingDataAsync(CoreWebView2BrowsingDataKinds.AllDomStorage).ConfigureAwait(false);
        }

        #endregion
    }
}
