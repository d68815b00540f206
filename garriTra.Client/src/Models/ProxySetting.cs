/*
 * Holds one proxy configuration as a change-notifying object that can be read from JSON. Only a
 * Defined kind makes its fields editable. TryPopulate fills the host, port and credentials from
 * the proxy that ProxyHelper finds for this setting, writing to the fields directly and then
 * raising a single notice for all properties.
 */
using MvvmCross;
using MvvmCross.Logging;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Runtime.Serialization;

using garriTra.Models.Proxy;
using garriTra.Models.Helpers;

namespace garriTra.Client.Models
{
    [DataContract]
    public class ProxySetting : MvxNotifyPropertyChanged, IProxySetting
    {
        private bool _isEditable;
        private string _host;
        private bool _isAuthorizationRequired;
        private string _password;
        private int? _port;
        private ProxyKind _kind;
        private string _userName;
        private string _domain;

        public ProxySetting(ProxyKind kind)
        {
            Kind = kind;
        }

        /// <summary>
        /// Chains to the kind-only constructor so the Kind setter runs first, then sets the other
        /// fields directly without raising any change notices.
        /// </summary>
        [JsonConstructor]
        public ProxySetting(ProxyKind kind, string host, int? port, bool isAuthorizationRequired, string userName, string password, string domain)
            : this(kind)
        {
            _host = host;
            _port = port;

            _isAuthorizationRequired = isAuthorizationRequired;
            _userName = userName;
            _password = password;
            _domain = domain;
        }

        /// <summary>
        /// Not marked DataMember; its value follows from Kind.
        /// </summary>
        public bool IsEditable
        {
            get { return _isEditable; }
            set { SetProperty(ref _isEditable, value); }
        }

        [DataMember]
        public ProxyKind Kind
        {
            get { return _kind; }
            set
            {
                // SetProperty returns false when the value is unchanged, so IsEditable is
                // recomputed only on a real change. A kind equal to the enum's default value
                // leaves IsEditable false.
                if (!SetProperty(ref _kind, value))
                    return;
                
                IsEditable = (value == ProxyKind.Defined);
            }
        }

        [DataMember]
        public string Host
        {
            get { return _host; }
            set { SetProperty(ref _host, value); }
        }

        [DataMember]
        public int? Port
        {
            get { return _port; }
            set { SetProperty(ref _port, value); }
        }

        [DataMember]
        public bool IsAuthorizationRequired
        {
            get { return _isAuthorizationRequired; }
            set { SetProperty(ref _isAuthorizationRequired, value); }
        }

        [DataMember]
        public string UserName
        {
            get { return _userName; }
            set { SetProperty(ref _userName, value); }
        }

        [DataMember]
        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }

        [DataMember]
        public string Domain
        {
            get { return _domain; }
            set { SetProperty(ref _domain, value); }
        }

        internal void TryPopulate()
        {
            // The first parse produces the credentials that the second parse reads, so the two
            // calls must run in this order.
            ICredentials credentials;
            try
            {
                // The out arguments write the backing fields directly and skip per-property
                // notices. A throw partway through can leave some fields set, which the catch
                // block then resets.
                ProxyHelper.TryParseProxy(ProxyHelper.TryGetWebProxy(this), out _host, out _port, out credentials);
                ProxyHelper.TryParseCredentials(credentials, out _isAuthorizationRequired, out _userName, out _password, out _domain);
            }
            catch (Exception ex)
            {
                MvxLogExtensions.Error(Mvx.IoCProvider.Resolve<IMvxLog>(), ex, "fail to set proxy from system settings");
                // Clears every proxy field on failure. Kind and IsEditable keep their values.
                _host = null;
                _port = null;
                _isAuthorizationRequired = false;
                _userName = null;
                _password = null;
                _domain = null;
            }
            // One notice for all properties lets bound views pick up the values that were written
            // without going through the setters.
            RaiseAllPropertiesChanged();
        }

        public override string ToString()
        {
            return JsonHelper.SerializeObject(this);
        }
    }
}
