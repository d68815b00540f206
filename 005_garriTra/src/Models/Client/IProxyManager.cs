using garriTra.Models.Event;
using System;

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
    }
}
