using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.IoC;
using garriTra.Client.Core.Proxy;
using garriTra.Models.Client;
using garriTra.Models.Plugin;
using System;
using System.Threading.Tasks;

namespace garriTra.Client.Core.Proxy
{
    [Plugin(1)]
    public class Plugin : IPlugin
    {
        /// <summary>
        /// The manager is built only on first resolve, so ILogger must be registered by then.
        /// </summary>
        public Plugin() => Mvx.IoCProvider.LazyConstructAndRegisterSingleton<IProxyManager>((Func<IProxyManager>) (() => new ProxyManager(Mvx.IoCProvider.Resolve<ILogger>())));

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
