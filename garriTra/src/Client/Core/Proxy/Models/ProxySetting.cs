using System.Net;
using garriTra.Models.Client;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace garriTra.Client.Core.Proxy.Models
{
    /// <summary>
    /// 代理设置。Saved as JSON by ProxyManager; the other names (ProxyKind, Ip, Server, Auth,
    /// Account, User) read the same values as Kind, Host, IsAuthorizationRequired and UserName, so
    /// they are not written to the file twice.
    /// </summary>
    public class ProxySetting : MvxNotifyPropertyChanged, IProxySetting
    {
        private ProxyKind _kind;
        private string _host;
        private int? _port;
        private bool _isAuthorizationRequired;
        private string _userName;
        private string _password;
        private string _domain;

        /// <summary>
        /// A setting with no saved file follows the system proxy.
        /// </summary>
        public ProxySetting() : this(ProxyKind.SystemProxy)
        {
        }

        public ProxySetting(ProxyKind kind)
        {
            _kind = kind;
        }

        public ProxyKind Kind
        {
            get => _kind;
            set => SetProperty(ref _kind, value);
        }

        public string Host
        {
            get => _host;
            set => SetProperty(ref _host, value);
        }

        public int? Port
        {
            get => _port;
            set => SetProperty(ref _port, value);
        }

        public bool IsAuthorizationRequired
        {
            get => _isAuthorizationRequired;
            set => SetProperty(ref _isAuthorizationRequired, value);
        }

        public string UserName
        {
            get => _userName;
            set => SetProperty(ref _userName, value);
        }

        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }

        public string Domain
        {
            get => _domain;
            set => SetProperty(ref _domain, value);
        }

        [JsonIgnore]
        public ProxyKind ProxyKind
        {
            get => Kind;
            set => Kind = value;
        }

        [JsonIgnore]
        public string Ip
        {
            get => Host;
            set => Host = value;
        }

        [JsonIgnore]
        public string Server => Host;

        [JsonIgnore]
        public bool Auth
        {
            get => IsAuthorizationRequired;
            set => IsAuthorizationRequired = value;
        }

        [JsonIgnore]
        public string Account
        {
            get => UserName;
            set => UserName = value;
        }

        [JsonIgnore]
        public string User => UserName;

        /// <summary>
        /// Only a manual proxy is checked: it needs a host, a port in 1..65535 and, when
        /// authorization is on, a user name and a password.
        /// </summary>
        [JsonIgnore]
        public bool IsValid => this.Validate();

        /// <summary>
        /// The process-wide proxy, which follows the Windows (Internet Settings) proxy.
        /// </summary>
        [JsonIgnore]
        public IWebProxy DefaultWebProxy => WebRequest.DefaultWebProxy;
    }
}
