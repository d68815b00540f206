/*
 * Sets up the process-wide Chromium runtime once through CefSharp, then hands out a new
 * CefSharpBrowserHost on each CreateBrowserHost call.
 */
using CefSharp;
using CefSharp.Wpf;
using garriTra.Models.Client;
using System;
using System.IO;
using System.Threading.Tasks;

namespace garriTra.Client.Core.Browser.Engines
{
    public class CefSharpBrowserEngine : BrowserEngine
    {
        private static readonly string __rootPath = Environment.ExpandEnvironmentVariables("ROOT_PATH");

        private static readonly string __cachePath = Path.Combine(__rootPath, "CACHE_DIR");

        public CefSharpBrowserEngine() : base(EngineKind.CefSharp)
        {
        }

        public override async Task Initialize()
        {
            if (IsInitialized)
            {
                return;
            }

            await base.Initialize();

            // Cef can be initialized only once per process, so the global flag is checked as well
            // as this instance's.
            if (Cef.IsInitialized != true)
            {
                var settings = new CefSettings();
                settings.CachePath = GetEngineTag();
                settings.PersistSessionCookies = true;
                // An empty value passes the switch with no argument.
                settings.CefCommandLineArgs["disable-gpu"] = string.Empty;
                Cef.Initialize(settings, performDependencyCheck: false, browserProcessHandler: null);
                // CefSharp shuts Cef down on application exit, since Dispose releases nothing.
                CefSharpSettings.ShutdownOnExit = true;
                IsInitialized = true;
            }
        }

        /// <summary>
        /// Returns an already completed task, without checking whether Initialize has run.
        /// </summary>
        public override Task<IBrowserHost> CreateBrowserHost()
        {
            return Task.FromResult<IBrowserHost>(new CefSharpBrowserHost());
        }

        public override void Dispose()
        {
        }
    }
}
