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

        /// <summary>
        /// The same event as Changed.
        /// </summary>
        event EventHandler<EventArgs<IProxySetting>> ProxyChanged;

        /// <summary>
        /// The setting in use, as GetProxySetting returns it.
        /// </summary>
        IProxySetting CurrentSetting { get; }

        /// <summary>
        /// A setting of kind SystemProxy, filled from the system's proxy.
        /// </summary>
        IProxySetting GetSystemProxy();

        /// <summary>
        /// The setting in use as a web proxy for HTTP clients.
        /// </summary>
        IWebProxy GetProxy();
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
        /// Host, Server and Ip are the names its users give the proxy host.
        /// </summary>
        string Server { get; }

        string Ip { get; }

        /// <summary>
        /// The same as IsAuthorizationRequired.
        /// </summary>
        bool Auth { get; set; }

        /// <summary>
        /// Account and User are other names of UserName.
        /// </summary>
        string Account { get; set; }

        string User { get; }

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
