using System;
using System.Threading.Tasks;
using DryIoc;
using garriTra.IoC;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Presenters;
using garriTra.Client.Web;
using garriTra.Models.Client;
using garriTra.Models.Client.Session;
using garriTra.Models.Plugin;
using garriTra.Client.Core.Models;
using Prism.Events;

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
            // The library windows' host hands them the same client as their older ISession.
            Mvx.IoCProvider.RegisterSingleton<garriTra.Models.Session.ISession>(_client);
            // The account screens' wizard pages take the client and their event aggregator from the
            // global DryIoc container.
            GlobalContainer.Instance.RegisterInstance<garriTra.Models.Session.IClient>(_client);
            GlobalContainer.Instance.RegisterInstance<garriTra.Models.Session.ISession>(_client);
            GlobalContainer.Instance.RegisterInstance<IEventAggregator>(new EventAggregator());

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
