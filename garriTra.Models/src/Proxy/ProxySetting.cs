using System;
using System.Net;
using System.Runtime.Serialization;
using GalaSoft.MvvmLight;
using garriTra.Helpers;
using garriTra.Logger;

namespace garriTra.Models.Proxy
{
    /// <summary>
    /// The proxy setting detail.
    /// </summary>
    /// <seealso cref="ViewModelBase" />
    [DataContract]
    public class ProxySetting : ViewModelBase
    {
        private string _domain;
        private bool _isProxySettingEditable;
        private string _host;
        private int? _port;
        private ProxyType _proxyType;
        private string _userName;
        private IWebProxy _proxy;
        private string _password;
        private Uri _proxyUri;
        private ICredentials _credential;
        /// <summary>
        /// Gets the proxy type.
        /// </summary>
        /// <value>The proxy.</value>
        [DataMember]
        public ProxyType ProxyType { get => _proxyType; set { if (!Set(() => ProxyType, ref _proxyType, value))return; IsProxySettingEditable = value == ProxyType.ManualProxy; } }
        /// <summary>
        /// Gets a value indicating whether the proxy setting is editable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the proxy setting is editable; otherwise, <c>false</c>.
        /// </value>
        public bool IsProxySettingEditable { get => _isProxySettingEditable; set => Set(() => IsProxySettingEditable, ref _isProxySettingEditable, value); }
        /// <summary>
        /// Gets the host.
        /// </summary>
        /// <value>The host.</value>
        [DataMember]
        public string Host { get => _host; set => Set(() => Host, ref _host, value); }
        /// <summary>
        /// Gets the port.
        /// </summary>
        /// <value>The port.</value>
        [DataMember]
        public int? Port { get => _port; set => Set(() => Port, ref _port, value); }
        /// <summary>
        /// Gets the username.
        /// </summary>
        /// <value>The username.</value>
        [DataMember]
        public string UserName { get => _userName; set => Set(() => UserName, ref _userName, value); }
        /// <summary>
        /// Gets the password.
        /// </summary>
        /// <value>The password.</value>
        [DataMember]
        public string Password { get => _password; set => Set(() => Password, ref _password, value); }
        /// <summary>
        /// Gets the domain.
        /// </summary>
        /// <value>The domain.</value>
        [DataMember]
        public string Domain { get => _domain; set => Set(() => Domain, ref _domain, value); }
        /// <summary>
        /// Gets the proxy.
        /// </summary>
        /// <value>The proxy.</value>
        public IWebProxy Proxy { get => _proxy; private set { _proxy = value; } }
        /// <summary>
        /// Gets the proxy URI.
        /// </summary>
        /// <value>The proxy URI.</value>
        public Uri ProxyUri { get => _proxyUri; private set { _proxyUri = value; } }
        /// <summary>
        /// Gets the credentials.
        /// </summary>
        /// <value>The credentials.</value>
        public ICredentials Credentials { get => _credential; private set { _credential = value; } }
        /// <summary>
        /// Populates from settings.
        /// </summary>
        public void PopulateFromSettings()
        {
            // A ProxyType with no matching case changes nothing, and the earlier Proxy, ProxyUri
            // and Credentials stay as they are.
            switch (ProxyType)
            {
                case ProxyType.AutoDetectProxy:
                    AutoDetectProxy();
                    break;
                case ProxyType.NoProxy:
                    ClearProxy();
                    break;
                case ProxyType.ManualProxy:
                    try
                    {
                        if (!Uri.TryCreate($"http://{Host}:{Port}", UriKind.Absolute, out Uri proxyUri)) break;
                        ProxyUri = proxyUri;
                        // The true argument makes local addresses go direct and skip the proxy.
                        Proxy = new System.Net.WebProxy(proxyUri, true);
                        // Credentials are always built, even when UserName and Password are null,
                        // so callers get a credential object for any valid manual address.
                        Credentials = new NetworkCredential(UserName, Password, Domain);
                    }
                    catch (Exception e)
                    {
                        // Any failure here resets every proxy field, so a half-built manual
                        // setting is never left in place.
                        garriTra.Logger.Log.Error(e, constants.proxySettingError, false);
                        ClearProxy();
                    }

                    break;
            }
        }
        /// <summary>
        /// Auto detect proxy.
        /// </summary>
        private void AutoDetectProxy()
        {
            var siteToTest = new Uri(constants.CheckProxyUrl);
            var systemProxy = WebRequest.GetSystemWebProxy();
            // GetProxy returns the test site's own address when no proxy applies, which the check
            // below relies on.
            var proxyUri = systemProxy.GetProxy(siteToTest);
            var proxyAddress = proxyUri?.ToString();
            try
            {
                /* If the proxy that's returned for a site is the site itself
                 * or the proxyAddress is empty we can be sure that no
                 * proxy settings are configured.
                 * Also, if a proxy is configured but not running,
                 * GetProxy() will pass back the site address as proxyAddress.
                 */

                if (!(string.IsNullOrWhiteSpace(proxyAddress) || (proxyAddress == siteToTest.AbsoluteUri)))
                {
                    // The detected proxy runs with the logged-on user's default credentials.
                    // Copying them into UserName, Password and Domain also writes them to the
                    // DataMember fields.
                    var proxyCredentials = CredentialCache.DefaultNetworkCredentials;
                    string userName = proxyCredentials.UserName;
                    string password = proxyCredentials.Password;
                    string domain = proxyCredentials.Domain;
                    // Host and Port are overwritten with the detected values, so the fields show
                    // what auto-detect found.
                    Host = proxyUri.Host;
                    Port = proxyUri.Port;
                    UserName = userName;
                    Password = password;
                    Domain = domain;
                    ProxyUri = proxyUri;
                    // The system proxy itself is kept rather than a fixed WebProxy, so it still
                    // chooses the proxy for each destination.
                    Proxy = systemProxy;
                    Credentials = proxyCredentials;
                    garriTra.Logger.Log.Info("proxy:" + proxyAddress);
                }
                else
                {
                    ClearProxy();
                }
            }
            catch (Exception e)
            {
                garriTra.Logger.Log.Error(e, constants.proxySettingError, false);
                ClearProxy();
            }
        }
        /// <summary>
        /// Clears the proxy.
        /// </summary>
        private void ClearProxy()
        {
            Host = null;
            Port = null;
            UserName = null;
            Password = null;
            Domain = null;
            ProxyUri = null;
            Proxy = null;
            Credentials = null;

        }
    }
}
