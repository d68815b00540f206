/*
 * Prepares the embedded Chromium runtime for the process and shuts it down. Initialize preloads
 * the API-set and C runtime DLLs from the architecture folder, then starts CefSharp with a
 * subprocess executable, cache folder and log file taken from the product paths, tuned for
 * off-screen rendering. Errors in either method are logged through the MvvmCross logger instead of
 * being thrown.
 */
using CefSharp;
using CefSharp.Wpf;
using garriTra.Core;
using MvvmCross;
using MvvmCross.Logging;
using System.IO;
using System.Linq;
using Vanara.PInvoke;

namespace garriTra.Client.WebBrowser.Helpers
{
    public static class WebBrowserHelper
    {
        public static void Initialize()
        {
            try
            {
                // Cef can be initialized only once per process, so a repeated call returns here
                // before any settings are built.
                if (Cef.IsInitialized) { return; }

                var dlls = Directory.GetFiles(ProductPaths.DomainArchFolder, "api-ms-win-core*.dll").ToList();
                dlls.Add(Path.Combine(ProductPaths.DomainArchFolder, "ucrtbase.dll"));

                foreach (var dll in dlls)
                {
                    try
                    {
                        // An exception from one DLL is swallowed so the remaining files still get
                        // loaded.
                        Kernel32.LoadLibrary(dll);
                    }
                    catch (System.Exception)
                    {
                        // ignored
                    }
                }

                var cacheFolder = ProductPaths.BrowserFolder;
                var browserSubprocessFile = Path.Combine(ProductPaths.DomainArchFolder, "CefSharp.BrowserSubprocess.exe");
                var cachePathFolder = Path.Combine(cacheFolder, "cache");
                var logFile = Path.Combine(cacheFolder, "cef.log");

                var settings = new CefSettings()
                {
                    BrowserSubprocessPath = browserSubprocessFile,
                    CachePath = cachePathFolder,
                    LogFile = logFile
                };

                settings.SetOffScreenRenderingBestPerformanceArgs();

                Cef.Initialize(settings);
            }
            catch (System.Exception e)
            {
                // Callers get no exception, so the app keeps running even when Chromium failed to
                // start.
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(e, "fail to initialize web browser");
            }
        }


        public static void Finalize()
        {
            try
            {
                Cef.Shutdown();
            }
            catch (System.Exception e)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(e, "fail to finalize web browser");
            }
        }
    }
}
