/*
 * Detects whether the Edge WebView2 runtime is installed by probing the registry and falling back
 * to the base engine's check. It can install the runtime by downloading and running its setup
 * program, and it creates hosts bound to this engine.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Models.Client;
using Microsoft.Win32;

namespace garriTra.Client.Core.Browser.Engines
{
    public class WebView2Browser : BrowserEngine
    {
        public WebView2Browser() : base(EngineKind.WebView2, isBootstrapperEnabled: true)
        {
        }

        public override async Task<bool> Validate()
        {
            var views = new[] {RegistryView.Registry32, RegistryView.Registry64};
            // Probes all four pairs of current-user or local-machine hive and 32- or 64-bit view.
            // A hit in any one, such as only the local-machine 32-bit view holding a "pv" value,
            // makes the result true.
            var value = new[] {RegistryHive.CurrentUser, RegistryHive.LocalMachine}.SelectMany(hive => views.Select(view =>
            {
                using (var key = RegistryKey.OpenBaseKey(hive, view).OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\EdgeUpdate\\Clients\\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}"))
                {
                    return key == null ? null : key.GetValue("pv");
                }
            })).Any(o => o != null);
            
            if (!value)
            {
                // The base engine's check decides only when no registry entry was found.
                value = await base.Validate();
            }

            // The result is stored on the engine before returning, so later reads of IsValid match
            // this check.
            IsValid = value;
            return value;
        }

        public override async Task DownloadBootstrapper(Action<IDownloadManager.DownloadProgress> progressChanged = null, CancellationToken token = new CancellationToken())
        {
            var file = await DownloadFile("https://go.microsoft.com/fwlink/p/?LinkId=2124703", "MicrosoftEdgeWebview2Setup.exe", progressChanged, token);
            
            var p = new Process();
            p.StartInfo = new ProcessStartInfo(file);
            p.StartInfo.UseShellExecute = true;
            // The installer is run through the shell, and this method blocks until it exits; a
            // nonzero exit code is thrown with that code.
            p.Start();
            p.WaitForExit();
            
            if (p.ExitCode != 0)
                throw new Exception($"安装 Edge WebView2 失败, 错误代码: {p.ExitCode}");
        }

        public override Task<IBrowserHost> CreateBrowserHost()
        {
            return Task.FromResult<IBrowserHost>(new WebView2Host(this));
        }

        public override void Dispose()
        {
        }
    }
}
