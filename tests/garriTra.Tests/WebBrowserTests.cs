/*
 * Checks how the browser helper starts and stops the engine, and how it reads proxy JSON. The
 * first test makes the architecture folder if it is absent, starts the engine and checks the paths
 * its settings take from the product folders. It then stops the engine and removes the folder only
 * if it made it. The second test asserts that folder is absent, puts a recording log into a fresh
 * IoC container and checks that the failed start is logged once as an error. The third reads a
 * proxy setting from the JSON the client writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CefSharp;
using garriTra.Client.WebBrowser;
using garriTra.Client.WebBrowser.Helpers;
using garriTra.Core;
using garriTra.Models.Helpers;
using ProxyKind = garriTra.Models.Proxy.ProxyKind;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Logging;
using Xunit;

namespace garriTra.Tests
{
    /// <summary>
    /// The browser program (038): its engine start from the product's folders, and the proxy its
    /// pipe service is given. Mono has no named-pipe client channels and the service's window is
    /// WPF, so its commands are not called here.
    /// </summary>
    [Collection("container")]
    public class WebBrowserTests
    {
        [Fact]
        public void Engine_starts_from_the_product_folders_and_stops()
        {
            // This is taken before CreateDirectory, so cleanup deletes the folder only when this
            // test made it.
            var created = !Directory.Exists(ProductPaths.DomainArchFolder);
            Directory.CreateDirectory(ProductPaths.DomainArchFolder);
            try
            {
                WebBrowserHelper.Initialize();

                Assert.True(Cef.IsInitialized);
                Assert.Equal(Path.Combine(ProductPaths.DomainArchFolder, "CefSharp.BrowserSubprocess.exe"), Cef.Settings.BrowserSubprocessPath);
                Assert.Equal(Path.Combine(ProductPaths.BrowserFolder, "cache"), Cef.Settings.CachePath);
                Assert.Equal(Path.Combine(ProductPaths.BrowserFolder, "cef.log"), Cef.Settings.LogFile);
            }
            finally
            {
                // This sits in finally so the engine is shut down even when an assertion fails.
                // The check after the block then runs once shutdown is done.
                WebBrowserHelper.Finalize();
                if (created)
                {
                    Directory.Delete(ProductPaths.DomainArchFolder, true);
                }
            }

            Assert.False(Cef.IsInitialized);
        }

        [Fact]
        public void Engine_start_failure_is_logged_and_leaves_no_browser()
        {
            Assert.False(Directory.Exists(ProductPaths.DomainArchFolder));
            // Clearing the MvvmCross singletons lets Initialize build a new container, in which
            // the recording log is the registered IMvxLog.
            MvxSingleton.ClearAllSingletons();
            var log = new RecordingLog();
            MvxIoCProvider.Initialize().RegisterSingleton<IMvxLog>(log);

            WebBrowserHelper.Initialize();

            Assert.False(Cef.IsInitialized);
            var entry = Assert.Single(log.Entries);
            Assert.Equal(MvxLogLevel.Error, entry.Level);
            Assert.Equal("fail to initialize web browser", entry.Message);
            // The missing folder shows up as a DirectoryNotFoundException carried on the single
            // log entry.
            Assert.IsType<DirectoryNotFoundException>(entry.Exception);
        }

        [Fact]
        public void Proxy_sent_by_the_client_is_read_by_name()
        {
            // As the client writes it (camel-case names, the kind as a number), and as SetProxy reads it.
            var json = "{\"kind\":2,\"host\":\"127.0.0.1\",\"port\":8080,\"isAuthorizationRequired\":true,\"userName\":\"u\",\"password\":\"p\",\"domain\":\"d\"}";

            var setting = JsonHelper.DeserializeObject<ProxySetting>(json);

            // Kind 2 in the JSON maps to ManualProxy.
            Assert.Equal(ProxyKind.ManualProxy, setting.Kind);
            Assert.Equal("127.0.0.1", setting.Host);
            Assert.Equal(8080, setting.Port);
            Assert.True(setting.IsAuthorizationRequired);
            Assert.Equal("u", setting.UserName);
            Assert.Equal("p", setting.Password);
            Assert.Equal("d", setting.Domain);
        }

        private sealed class RecordingLog : IMvxLog
        {
            public List<(MvxLogLevel Level, string Message, Exception Exception)> Entries { get; } = new();

            public bool Log(MvxLogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters)
            {
                // messageFunc is invoked at once so the entry holds the text, and a null func
                // gives a null message. Returning true reports the entry as written.
                Entries.Add((logLevel, messageFunc?.Invoke(), exception));
                return true;
            }
        }
    }
}
