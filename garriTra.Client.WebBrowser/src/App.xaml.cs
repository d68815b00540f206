/*
 * Hosts a named-pipe WCF service through which another process drives an embedded browser window,
 * and keeps the WPF process alive between windows. The constructor wires assembly resolution and
 * lifecycle events. OnStartup opens the service host and then initializes the browser helper, and
 * exits with code -1 if either throws. OnExit tears both down in reverse order, swallowing errors.
 */
using System;
using System.ServiceModel;
using System.Windows;

namespace garriTra.Client.WebBrowser
{
    using garriTra.Core;
    using garriTra.Helpers;
    using garriTra.Theme.Extensions.Mvx.Views;

    public partial class App : MetroMvxApplication
    {
        private ServiceHost _webBrowserService;

        public App()
        {
            // Registered in the constructor so that failed assembly loads are routed through
            // AssemblyResolveHelper before any startup code runs.
            AppDomain.CurrentDomain.AssemblyResolve += (o, @as) => AssemblyResolveHelper.Resolve(@as.Name);

            // Closing the browser window does not end the process; it keeps serving pipe calls
            // until Shutdown is called.
            this.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            this.Startup += OnStartup;
            this.Exit += OnExit;
        }

        private void OnStartup(object o, StartupEventArgs @as)
        {
            const string WebBrowserServiceName = "E8809C42-0CA7-4EEC-BBA9-11EED5DB8064";
            try
            {
                _webBrowserService = new ServiceHost(typeof(WebBrowserService), new Uri($"net.pipe://localhost/{WebBrowserServiceName}"));
                // An unlimited receive timeout stops idle client sessions from being dropped
                // between calls.
                var binding = new NetNamedPipeBinding { ReceiveTimeout = TimeSpan.MaxValue };
                _webBrowserService.AddServiceEndpoint(typeof(Shared.IWebBrowserService), binding, "");
                _webBrowserService.Open();

                Helpers.WebBrowserHelper.Initialize();
            }
            catch (Exception)
            {
                Application.Current.Shutdown(-1);
            }
        }

        private void OnExit(object o, ExitEventArgs @as)
        {
            try { Helpers.WebBrowserHelper.Finalize(); } catch (Exception) { }
            // If a graceful Close throws, for example on a faulted host, Abort releases the host
            // immediately instead.
            try { _webBrowserService?.Close(); } catch (Exception) { _webBrowserService?.Abort(); }
        }
    }
}
