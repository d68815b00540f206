using System;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Presenters;
using garriTra.Client.Web;
using garriTra.Models.Client;
using garriTra.Models.Client.Session;
using garriTra.Models.Plugin;
using garriTra.Client.Core.Models;

namespace garriTra.Client.Core
{
    [Plugin(10)]
    public class Plugin : IPlugin
    {
        private readonly Web.Client _client;

        public Plugin()
        {
            // Registration happens in the constructor, so both singletons exist before Initialize
            // runs.
            Mvx.IoCProvider.ConstructAndRegisterSingleton<ITrackManager, TrackManager>();
            // _client keeps the same instance that IClient resolves to, so sign-in wait and logout
            // act on the session other consumers share.
            _client = Mvx.IoCProvider.ConstructAndRegisterSingleton<IClient, Web.Client>();
            Mvx.IoCProvider.RegisterSingleton<garriTra.Models.Session.IClient>(_client);
            // The account screens take the client from the DryIoc container.
            DryIoc.Registrator.RegisterInstance<garriTra.Models.Session.IClient>(garriTra.IoC.GlobalContainer.Instance, _client);

            // The client's windows carry 064's presentation attributes: the add-in's presenter shows
            // them through 064's presenter, which their view models also resolve.
            if (Mvx.IoCProvider.TryResolve(out IMvxViewPresenter addinPresenter) && addinPresenter is MvxAttributeViewPresenter attributePresenter)
            {
                var presenter = new garriTra.Theme.Extensions.Mvx.Presenters.MetroMvxWpfViewPresenter();
                Mvx.IoCProvider.RegisterSingleton<garriTra.Theme.Extensions.Mvx.Presenters.IMetroMvxWpfViewPresenter>(presenter);
                foreach (var pair in presenter.AttributeTypesToActionsDictionary)
                    attributePresenter.AttributeTypesToActionsDictionary[pair.Key] = pair.Value;
            }
        }

        public async Task Initialize()
        {
            await _client.Open().ConfigureAwait(false);
            await _client.WaitLoginCompleteAsync().ConfigureAwait(false);
        }

        public async Task Terminate()
        {
            await _client.LogoutAsync().ConfigureAwait(false);
        }
    }
}
