/*
 * Exposes the client to callers over WCF: each operation forwards to the same Client, and because
 * of InstanceContextMode.Single one service instance serves every call.
 */
using System;
using System.ServiceModel;
using System.Threading.Tasks;
using garriTra.Client.Shared;
using MvvmCross;

namespace garriTra.Client.Web
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class ClientService : IClientService
    {
        private readonly Client _client;

        public ClientService(Client client)
        {
            _client = client;
        }

        public async Task PushMessage(string body)
        {
            await _client.HandleMessage(body);
        }

        public async Task PullMessage()
        {
            await _client.Loop();
        }

        public void OpenInSystemWebBrowser(string url)
        {
            // The returned task is discarded, so the caller returns at once and any failure while
            // opening is not reported back.
            _ = _client.OpenUrl(url).ConfigureAwait(false);
        }

        public Task RefreshLoadingState(bool isLoading, bool canGoBack, bool canGoForward, bool canReload)
        {
            _client.RefreshWebBrowserLoadingState(isLoading, canGoBack, canGoForward, canReload);
            return Task.CompletedTask;
        }

        public Task RefreshTitle(string title)
        {
            _client.RefreshWebBrowserTitle(title);
            return Task.CompletedTask;
        }
    }
}
