/*
 * Registers DownloadManager as the IDownloadManager singleton when the plugin is constructed;
 * Initialize and Terminate do nothing.
 */
using garriTra.Models.Client;
using garriTra.Models.Plugin;
using MvvmCross;
using MvvmCross.IoC;
using System.Threading.Tasks;

namespace garriTra.Client.Core.Download
{
    [Plugin(2)]
    public class Plugin : IPlugin
    {
        public Plugin()
        {
            // Lazy registration defers construction, and its proxy lookup, until first resolve.
            Mvx.IoCProvider!.LazyConstructAndRegisterSingleton<IDownloadManager, DownloadManager>();
        }

        public async Task Initialize()
        {
            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            await Task.CompletedTask;
        }
    }
}
