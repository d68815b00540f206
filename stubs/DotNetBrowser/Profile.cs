// Stand-in for DotNetBrowser: profiles, with their spell checker, network, proxy and HTTP cache settings.
using System.Threading.Tasks;
using DotNetBrowser.Handlers;
using DotNetBrowser.Net;
using DotNetBrowser.Net.Handlers;
using DotNetBrowser.Net.Proxy;
using DotNetBrowser.SpellCheck;

namespace DotNetBrowser.Profile
{
    /// <summary>The profiles of an engine.</summary>
    public interface IProfiles
    {
        /// <summary>The profile browsers use unless told otherwise.</summary>
        IProfile Default { get; }
    }

    /// <summary>A profile: settings and data shared by the browsers that use it.</summary>
    public interface IProfile
    {
        ISpellChecker SpellChecker { get; }

        INetwork Network { get; }

        IProxy Proxy { get; }

        IHttpCache HttpCache { get; }
    }

    internal sealed class Profiles : IProfiles
    {
        public IProfile Default { get; } = new Profile();
    }

    internal sealed class Profile : IProfile
    {
        public ISpellChecker SpellChecker { get; } = new SpellCheckerSettings();

        public INetwork Network { get; } = new NetworkSettings();

        public IProxy Proxy { get; } = new ProxySetting();

        public IHttpCache HttpCache { get; } = new NoHttpCache();

        private sealed class SpellCheckerSettings : ISpellChecker
        {
            public bool Enabled { get; set; } = true;
        }

        private sealed class NetworkSettings : INetwork
        {
            public Handler<VerifyCertificateParameters, VerifyCertificateResponse> VerifyCertificateHandler { get; set; }

            public Handler<AuthenticateParameters, AuthenticateResponse> AuthenticateHandler { get; set; }
        }

        private sealed class ProxySetting : IProxy
        {
            public ProxySettings Settings { get; set; } = new SystemProxySettings();
        }

        /// <summary>Nothing is cached, so clearing is done at once.</summary>
        private sealed class NoHttpCache : IHttpCache
        {
            public Task ClearDiskCache() => Task.CompletedTask;
        }
    }
}

namespace DotNetBrowser.SpellCheck
{
    public interface ISpellChecker
    {
        bool Enabled { get; set; }
    }
}

namespace DotNetBrowser.Net
{
    /// <summary>The network handlers of a profile.</summary>
    public interface INetwork
    {
        Handler<VerifyCertificateParameters, VerifyCertificateResponse> VerifyCertificateHandler { get; set; }

        Handler<AuthenticateParameters, AuthenticateResponse> AuthenticateHandler { get; set; }
    }

    /// <summary>The HTTP cache of a profile.</summary>
    public interface IHttpCache
    {
        Task ClearDiskCache();
    }
}

namespace DotNetBrowser.Net.Proxy
{
    /// <summary>The proxy of a profile.</summary>
    public interface IProxy
    {
        ProxySettings Settings { get; set; }
    }

    /// <summary>How requests reach the network.</summary>
    public abstract class ProxySettings
    {
    }

    /// <summary>Straight to the network, with no proxy.</summary>
    public sealed class DirectProxySettings : ProxySettings
    {
    }

    /// <summary>Through the system's proxy settings.</summary>
    public sealed class SystemProxySettings : ProxySettings
    {
    }

    /// <summary>Through a proxy found automatically.</summary>
    public sealed class AutoDetectProxySettings : ProxySettings
    {
    }

    /// <summary>Through the proxies given by rules, except for the addresses given.</summary>
    public sealed class CustomProxySettings : ProxySettings
    {
        public CustomProxySettings(string proxyRules, string exceptions = null)
        {
            ProxyRules = proxyRules;
            Exceptions = exceptions;
        }

        public string ProxyRules { get; }

        public string Exceptions { get; }
    }
}
