/*
 * Keeps the list of open browser page view models and the active rendering engine, and routes
 * window requests (open, reload, close, window state, handle, dev tools, drag, cache) to matching
 * pages. Pages are found by the Id of their initial config, or by host instance when no Id is
 * given. Initialize must run before OpenAsync can create pages, because new hosts come from the
 * selected engine. Finalize and ResetProfile tear pages and engines down, and ResetProfile then
 * calls Initialize again. Engine crashes from any registered engine lead to the error route.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using garriTra.Client.Core.Browser.Engines;
using garriTra.Client.Core.Browser.ViewModels;
using garriTra.Models.Client;
using Microsoft.Extensions.Logging;
using MvvmCross.Navigation;
using Vanara.PInvoke;

namespace garriTra.Client.Core.Browser
{
    public class BrowserManager : IBrowserManager
    {
        /// <summary>
        /// Used when the saved engine setting can't be parsed or names an engine that isn't
        /// registered.
        /// </summary>
        private readonly EngineKind DefaultEngineKind = EngineKind.DotNetBrowser;
        private readonly Dispatcher dispatcher;
        private readonly ILogger logger;
        /// <summary>
        /// Pages keyed by InitialConfig.Id; RemovePage takes entries out, and Finalize empties it.
        /// </summary>
        private readonly List<BrowserViewModel> browsers = new List<BrowserViewModel>();
        private readonly IMvxNavigationService NavigationService;
        /// <summary>
        /// Set only after an engine's Initialize succeeds; null until then and after ResetProfile.
        /// </summary>
        private BrowserEngine? _engine;
        private readonly List<BrowserEngine> BrowserEngines = new List<BrowserEngine>();

        public BrowserManager(ILogger logger, IMvxNavigationService navigationService, Dispatcher dispatcher)
        {
            this.logger = logger;
            this.NavigationService = navigationService;
            this.dispatcher = dispatcher;
        }

        internal List<BrowserEngine> GetEngines()
        {
            return this.BrowserEngines;
        }

        public async Task OpenAsync(BrowserWindowConfig config)
        {
            if (config == null)
            {
                return;
            }
            var url = config.Url;
            var id = config.Id;
            // Only absolute URLs pass, so a relative path such as "index.html" is logged and
            // dropped.
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                this.logger.LogWarning("Invalid browser url: " + url);
                return;
            }
            // The "app" scheme is an in-app route handed to the navigation service, with no
            // browser page.
            if (uri.Scheme == "app")
            {
                await this.NavigationService.Navigate(uri, null, default(CancellationToken));
                return;
            }
            // Reopening an existing Id reuses that page and only navigates it to the new URL; its
            // stored InitialConfig is not replaced.
            var model = this.browsers.FirstOrDefault(x => x.InitialConfig.Id == id);
            // With no engine initialized, an unknown Id creates nothing and the call returns
            // quietly.
            if (model == null && this._engine != null)
            {
                // 创建新的浏览器
                model = await dispatcher.Invoke(async () => new BrowserViewModel(await this._engine.CreateBrowserHost(), config));
                this.browsers.Add(model);
            }

            if (model != null)
            {
                await this.NavigationService.Navigate(model);
                await model.Navigate(url);
            }
        }

        public async Task ReloadAsync(BrowserIdConfig config, IBrowserHost? browser = null)
        {
            await this.EachAsync(config, browser, async (model) =>
            {
                // 刷新
                await model.Browser.Reload(false);
            });
        }

        public async Task CloseAsync(BrowserIdConfig config, IBrowserHost? browser = null)
        {
            await this.EachAsync(config, browser, async (model) =>
            {
                await this.NavigationService.Close(model);
            });
        }

        public async Task<BrowserWindowConfig?> GetWindowAsync(BrowserIdConfig config, IBrowserHost? browser = null)
        {
            var model = this.GetBrowserModels(config, browser).FirstOrDefault();
            if (model == null)
                return null;
            return await model.GetWindow();
        }

        public async Task SetWindowAsync(BrowserWindowConfig config, IBrowserHost? browser = null)
        {
            if (config == null)
                return;
            await this.EachAsync(config, browser, async (model) =>
            {
                model.SetWindow(config);
                await Task.CompletedTask;
            });
        }

        public Task<BrowserHWndConfig?> GetHWndAsync(BrowserIdConfig config, IBrowserHost? browser = null)
        {
            // Unlike the other getters, a missing page throws here instead of returning null.
            var model = this.GetBrowserModels(config, browser).FirstOrDefault() ?? throw new InvalidOperationException("Browser window not found.");
            return Task.FromResult((BrowserHWndConfig?)new BrowserHWndConfig(model.GetHWnd().ToInt32()));
        }

        public async Task ShowDevToolsAsync(BrowserWindowConfig config, IBrowserHost? browser = null)
        {
            var model = this.GetBrowserModels(config, browser).FirstOrDefault();
            if (model == null)
                return;
            await model.ShowDevTools();
        }

        public async Task DragMoveWindowAsync(BrowserIdConfig config, IBrowserHost? browser = null)
        {
            var hWndAttach = (await this.GetHWndAsync(config, browser))!.HWnd;
            // Mouse capture is released first so the posted press can start the move.
            User32.ReleaseCapture();
            // A WM_NCLBUTTONDOWN with hit-test 2 (HTCAPTION) makes Windows treat it as a title-bar
            // press and begin its own move loop.
            User32.PostMessage(
               new IntPtr(hWndAttach),                   // 目标窗口句柄
               User32.WindowMessage.WM_NCLBUTTONDOWN,  // 消息类型
               new IntPtr(2),                         // 模拟点击标题栏
               IntPtr.Zero
            );
            await Task.CompletedTask;
        }

        public async Task ClearCacheAsync(BrowserWindowConfig config, IBrowserHost? browser = null)
        {
            if (config == null)
                return;
            await this.EachAsync(config, browser, async (model) =>
            {
                await model.ClearCache();
            });
        }

        internal void RemovePage(BrowserViewModel model)
        {
            this.browsers.Remove(model);
        }

        private async Task EachAsync<TConfig>(TConfig config, IBrowserHost? browser, Func<BrowserViewModel, Task> handler) where TConfig : BrowserIdConfig
        {
            // A snapshot is iterated so that a handler which causes RemovePage to run does not
            // change the list mid-loop.
            foreach (var child in this.GetBrowserModels(config, browser).ToList())
            {
                await handler(child);
            }
        }

        private IEnumerable<BrowserViewModel> GetBrowserModels<TConfig>(TConfig config, IBrowserHost? browser = null) where TConfig : BrowserIdConfig
        {
            // A null config selects every page.
            if (config == null)
            {
                return this.browsers;
            }
            var id = config.Id;
            // An empty Id matches by host reference instead, so a null browser then matches only
            // pages whose Browser is null.
            var func = string.IsNullOrEmpty(id) ? x => x.Browser == browser : (Func<BrowserViewModel, bool>)(x => x.InitialConfig.Id == id);
            return this.browsers.Where(func);
        }

        public Task<EngineKind> GetEngineKindAsync()
        {
            // Example: an unparsable saved value falls back to DotNetBrowser, and so does any
            // valid kind while no engines are registered yet.
            EngineKind kind = Enum.TryParse(Properties.Settings.Default.EngineKind, out EngineKind kind1) ? kind1 : this.DefaultEngineKind;
            return Task.FromResult(this.GetEngines().FirstOrDefault(e => e.Kind == kind) == null ? this.DefaultEngineKind : kind);
        }

        public async Task SetEngineKindAsync(EngineKind kind)
        {
            // The setting is saved only if Initialize succeeds; on failure the exception escapes
            // and the stored kind stays unchanged.
            await this.Initialize(kind, true);
            Properties.Settings.Default.EngineKind = kind.ToString();
            Properties.Settings.Default.Save();
        }

        public async Task Initialize(EngineKind? kind = default, bool raiseCrashed = true)
        {
            // Engines are registered and their Crashed events subscribed only while the list is
            // empty, so repeated calls don't add handlers twice.
            if (this.GetEngines().Count == 0)
            {
                this.GetEngines().AddRange(new BrowserEngine[]
                {
                    new DotNetBrowserEngine(),
                    new WebView2Browser()
                });
                foreach (BrowserEngine child in this.GetEngines())
                {
                    child.Crashed += this.Child_BrowserCrashed;
                }
            }

            // Engines are already registered at this point, so the saved kind is checked against
            // them.
            kind ??= await this.GetEngineKindAsync();
            BrowserEngine? choice = null;
            try
            {
                // Single throws when no engine or more than one has this kind, and choice then
                // stays null, so no crash is raised but the exception is rethrown.
                choice = Enumerable.Single(this.GetEngines(), e => e.Kind == kind);
                await choice.Initialize();
                // On failure the previous engine, if any, stays active.
                this._engine = choice;
            }
            catch (Exception ex)
            {
                if (raiseCrashed)
                {
                    choice?.RaiseCrash(ex);
                }
                throw;
            }
        }

        public async Task Finalize()
        {
            // Each page is closed through the navigation service from a snapshot, then the list is
            // cleared as well.
            foreach (var child in this.browsers.ToList())
            {
                await this.NavigationService.Close(child);
            }
            this.browsers.Clear();
            foreach (var child in this.GetEngines())
            {
                // Engines are disposed but stay in the list, and _engine still points at one of
                // them.
                child.Dispose();
            }
            await Task.CompletedTask;
        }

        /// <summary>
        /// Closes every page and the engines, deletes the engines' user data (cookies, cache and
        /// sign-in), then starts the chosen engine again on an empty profile.
        /// </summary>
        public async Task ResetProfile()
        {
            await this.Finalize();
            foreach (var child in this.GetEngines())
            {
                try
                {
                    if (Directory.Exists(child.GetUserDataPath()))
                    {
                        Directory.Delete(child.GetUserDataPath(), true);
                    }
                }
                catch (Exception ex)
                {
                    // A failed delete is logged and the loop moves on, so one locked profile
                    // doesn't stop the reset.
                    this.logger.LogError(ex, "Failed to delete browser profile " + child.GetUserDataPath());
                }
            }
            // Clearing the list makes Initialize register fresh engine instances, because disposed
            // ones can't be reused.
            this.GetEngines().Clear();
            this._engine = null;
            await this.Initialize();
        }

        /// <summary>
        /// Fetches the active engine's missing packages again, through the proxy now set.
        /// </summary>
        public async Task DownloadCepFromManifestXml()
        {
            // A download only happens when an engine is active and its Validate reports a problem.
            if (this._engine is not null && !await this._engine.Validate())
            {
                await this._engine.DownloadPackage(PackageMirrorKind.NuGet);
            }
        }

        /// <summary>
        /// Reloads every open page, bypassing the cache.
        /// </summary>
        public async Task ReloadIgnoringCacheAsync()
        {
            // Null config and browser select every open page.
            await this.EachAsync<BrowserIdConfig>(null, null, async (model) =>
            {
                await model.Browser.Reload(true);
            });
        }

        private void Child_BrowserCrashed(object? sender, Exception e)
        {
            // The navigation task is discarded so the engine's Crashed event isn't held up, and
            // any error from that navigation goes unobserved here.
            _ = this.NavigationService.Navigate("browser/error", null, default(CancellationToken));
        }
    }
}
