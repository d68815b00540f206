using garriTra.Models.Event;
using System;
using System.Net;

namespace garriTra.Models.Client
{
    /// <summary>
    /// Disposable, so subscribers to Changed should detach before disposal.
    /// </summary>
    public interface IProxyManager : IDisposable
    {
        IProxySetting GetProxySetting();

        void SetProxySetting(IProxySetting value);

        event EventHandler<EventArgs<IProxySetting>> Changed;
    }

    /// <summary>
    /// Port is nullable, so a missing port differs from port 0.
    /// </summary>
    public interface IProxySetting
    {
        ProxyKind Kind { get; set; }

        string Host { get; set; }

        int? Port { get; set; }

        /// <summary>
        /// UserName, Password and Domain go with this flag.
        /// </summary>
        bool IsAuthorizationRequired { get; set; }

        string UserName { get; set; }

        string Password { get; set; }

        string Domain { get; set; }

        /// <summary>
        /// The same as Kind.
        /// </summary>
        ProxyKind ProxyKind { get; }

        /// <summary>
        /// The same as Host.
        /// </summary>
        string Ip { get; }

        /// <summary>
        /// The same as IsAuthorizationRequired.
        /// </summary>
        bool Auth { get; set; }

        /// <summary>
        /// The same as UserName.
        /// </summary>
        string Account { get; set; }

        /// <summary>
        /// Whether the setting can be used: a manual proxy needs a host, a port from 1 to 65535,
        /// and with authorization an account and a password.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// The system's proxy that Populate reads host, port and credentials from.
        /// </summary>
        IWebProxy DefaultWebProxy { get; }
    }
}
