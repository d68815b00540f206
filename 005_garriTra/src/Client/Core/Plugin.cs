using System;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.IoC;
using garriTra.Models.Client;
using garriTra.Models.Client.Session;
using garriTra.Models.Plugin;

namespace garriTra.Client.Core
{
    [Plugin(10)]
    public class Plugin : IPlugin
    {
        private readonly IClient _client;

        public Plugin()
        {
            // The web client (IClient) and its TrackManager (ITrackManager) are not in this build;
            // they come with the client part. Until then the plugin uses the IClient registered
            // by then, if any, so sign-in wait and logout act on the session other consumers
            // share.
            Mvx.IoCProvider.TryResolve(out _client);
        }

        public async Task Initialize()
        {
            if (_client is null)
                return;
            await _client.WaitLoginCompleteAsync().ConfigureAwait(false);
        }

        public async Task Terminate()
        {
            if (_client is null)
                return;
            await _client.LogoutAsync().ConfigureAwait(false);
        }
    }
}
