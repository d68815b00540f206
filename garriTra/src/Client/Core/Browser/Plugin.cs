/*
 * Builds and registers BrowserManager as the IBrowserManager singleton in the MvvmCross IoC
 * container when constructed, then hands its own Initialize and Terminate on to that manager.
 */
using System.Threading.Tasks;
using garriTra.Client.Core.Browser.Engines;
using garriTra.Models.Plugin;
using MvvmCross;
using MvvmCross.IoC;

namespace garriTra.Client.Core.Browser
{
    [Models.Plugin.Plugin(9)]
    public class Plugin : IPlugin
    {
        private readonly BrowserManager _browserManager;
        public Plugin()
        {
             // The returned instance is cast back to BrowserManager so that Initialize and
             // Finalize can be called on it.
             _browserManager = (BrowserManager)
                 Mvx.IoCProvider.ConstructAndRegisterSingleton<Models.Client.IBrowserManager, BrowserManager>();
        }            
        public async Task Initialize()
        {
            await _browserManager.Initialize();
        }

        public async Task Terminate()
        {
            await _browserManager.Finalize();
        }
    }
}
