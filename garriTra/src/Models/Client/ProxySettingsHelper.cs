/*
 * Extension methods that check, fill in and apply an IProxySetting. Validate checks whether manual
 * settings are complete. Populate copies host, port and credentials from the setting's
 * DefaultWebProxy into the setting. ToWebProxy builds the IWebProxy for the chosen kind. Populate
 * and ToWebProxy resolve an ILogger from the MvvmCross container, so one must be registered before
 * they run.
 */
using System;
using System.Net;
using Microsoft.Extensions.Logging;
using MvvmCross;

namespace garriTra.Models.Client;

public static class ProxySettingsHelper {
    /// <summary>
    /// Only manual mode has fields to check. Port must be 1 to 65535. Authentication needs an
    /// account and a password, but Domain may be empty.
    /// </summary>
    public static bool Validate(this IProxySetting proxySetting) {
        if (proxySetting.Kind != ProxyKind.ManualProxy) {
            return true;
        }

        if (string.IsNullOrEmpty(proxySetting.Host) ||
            proxySetting.Port is not (> 0 and < 65536)) {
            return false;
        }

        if (!proxySetting.Auth) {
            return true;
        }

        return !string.IsNullOrEmpty(proxySetting.Account) &&
               !string.IsNullOrEmpty(proxySetting.Password);
    }

    public static void Populate(this IProxySetting proxySetting) {
        var log = Mvx.IoCProvider.Resolve<ILogger>();

        try {
            var webProxy = proxySetting.DefaultWebProxy;
            var testUri = new Uri("https://www.google.com");
            // GetProxy is asked which proxy would serve a sample HTTPS address.
            var uri = webProxy.GetProxy(testUri);
            var uriString = uri?.ToString();

            // A null result, or the sample address itself, means requests go direct, so host and
            // port are cleared.
            if (uri == null ||
                string.IsNullOrEmpty(uriString) ||
                string.Equals(uriString, testUri.AbsoluteUri)) {
                proxySetting.Host = null;
                proxySetting.Port = 0;

                return;
            }

            proxySetting.Host = uri.Host;
            proxySetting.Port = uri.Port;

            // Credentials are taken only as a NetworkCredential with both user name and password
            // set. Otherwise all authentication fields are cleared.
            if (webProxy.Credentials is not NetworkCredential credential ||
                string.IsNullOrEmpty(credential.UserName) ||
                string.IsNullOrEmpty(credential.Password)) {
                proxySetting.Auth = false;
                proxySetting.Account = null;
                proxySetting.Password = null;
                proxySetting.Domain = null;

                return;
            }

            proxySetting.Auth = true;
            proxySetting.Account = credential.UserName;
            proxySetting.Password = credential.Password;
            proxySetting.Domain = credential.Domain;
        }
        catch (Exception e) {
            log.LogDebug(e,
                $"{typeof(ProxySettingsHelper).FullName}+{nameof(Populate)}+{nameof(System.Net.WebProxy)}");

            // After any failure the setting is reset to no host and no authentication, the same as
            // a direct connection.
            proxySetting.Host = null;
            proxySetting.Port = 0;
            proxySetting.Auth = false;
            proxySetting.Account = null;
            proxySetting.Password = null;
            proxySetting.Domain = null;
        }
    }

    public static IWebProxy ToWebProxy(this IProxySetting proxySetting) {
        // NoProxy returns this empty WebProxy as is. The other kinds keep it as a fallback when
        // building their proxy fails.
        IWebProxy proxy = new System.Net.WebProxy();
        var log = Mvx.IoCProvider.Resolve<ILogger>();

        switch (proxySetting.Kind) {
            case ProxyKind.SystemProxy:
                try {
                    var systemProxy = WebRequest.DefaultWebProxy;
                    // The system proxy is used with the process's default credentials.
                    systemProxy.Credentials = CredentialCache.DefaultCredentials;

                    proxy = systemProxy;
                }
                catch (Exception e) {
                    log.LogDebug(e,
                        $"{typeof(ProxySettingsHelper).FullName}+{nameof(ToWebProxy)}+{nameof(System.Net.WebProxy)}");
                }

                // Jumps to the shared return of whatever proxy was chosen.
                goto case ProxyKind.NoProxy;
            case ProxyKind.ManualProxy:
                try {
                    var urlString = $"http://{proxySetting.Host}:{proxySetting.Port}";

                    if (Uri.TryCreate(urlString, UriKind.Absolute, out var serverProxyAddress)) {
                        var credential = !proxySetting.Auth
                            ? CredentialCache.DefaultCredentials
                            : new NetworkCredential(proxySetting.Account, proxySetting.Password, proxySetting.Domain);

                        // The second argument makes local addresses bypass the proxy.
                        var webProxy = new System.Net.WebProxy(serverProxyAddress, true) {
                            Credentials = credential
                        };

                        proxy = webProxy;
                    }
                }
                catch (Exception e) {
                    log.LogDebug(e,
                        $"{typeof(ProxySettingsHelper).FullName}+{nameof(ToWebProxy)}+{nameof(System.Net.WebProxy)}");
                }

                goto case ProxyKind.NoProxy;
            case ProxyKind.NoProxy:
                return proxy;
            default:
                // Any kind outside the three handled values throws.
                throw new ArgumentOutOfRangeException();
        }
    }
}
