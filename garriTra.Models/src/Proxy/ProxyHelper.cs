/*
 * Turns an IProxySetting into an IWebProxy and reads host, port and credentials back out of one.
 * It also builds Basic authorization header values, and both GetAuthorization overloads share
 * GetBasicAuthorization. The methods keep no state. A failure while building a proxy is logged
 * through the MvvmCross IoC log and leaves an empty proxy in place.
 */
using MvvmCross;
using MvvmCross.Logging;
using System;
using System.Net;
using System.Text;

namespace garriTra.Models.Proxy
{
    /// <summary>
    ///     代理IProxySetting辅助类
    /// </summary>
    public static class ProxyHelper
    {
        /// <summary>
        ///     效验代理参数配置合法性
        /// </summary>
        public static bool Validate(this IProxySetting proxySetting)
        {
            if (proxySetting is null)
            {
                return false;
            }

            // 非手动代理时不需要验证
            if (!(proxySetting.Kind is ProxyKind.ManualProxy))
            {
                return true;
            }

            // Port must lie in 1..65535, so 0 and 65536 fail and 8080 passes. A blank host also
            // fails.
            if (string.IsNullOrWhiteSpace(proxySetting.Host)
                || proxySetting.Port is null
                || !(proxySetting.Port > 0 && proxySetting.Port < 65536))
            {
                return false;
            }

            // 如需授权
            return !proxySetting.IsAuthorizationRequired
                   || (!string.IsNullOrWhiteSpace(proxySetting.UserName) && !string.IsNullOrWhiteSpace(proxySetting.Password));
        }

        /// <summary>
        ///     获取WebProxy
        /// </summary>
        public static IWebProxy TryGetWebProxy(this IProxySetting proxySetting)
        {
            if (proxySetting is null)
            {
                return null;
            }

            // Kinds with no case below, such as NoProxy and UseRegisterSetting, return this
            // address-less proxy, and so does a failure in either case. TryParseProxy reports
            // false for such a proxy.
            IWebProxy webProxy = new WebProxy();

            switch (proxySetting.Kind)
            {
                case ProxyKind.AutoDetectProxy:
                {
                    try
                    {
                        // 使用windows系统设置代理
                        var systemWebProxy = WebRequest.GetSystemWebProxy();
                        // The system proxy authenticates as the current Windows user.
                        systemWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;

                        webProxy = systemWebProxy;
                    }
                    catch (Exception e)
                    {
                        // Resolving the log needs MvvmCross IoC to be set up. The exception is
                        // swallowed, and the empty proxy is returned.
                        Mvx.IoCProvider.Resolve<IMvxLog>().Error(e, "fail to get system proxy");
                    }

                    break;
                }

                case ProxyKind.ManualProxy:
                {
                    try
                    {
                        // If the host and port do not form a valid URI, the empty proxy is kept.
                        if (Uri.TryCreate($"http://{proxySetting.Host}:{proxySetting.Port}", UriKind.Absolute, out var proxyUri))
                        {
                            // With authorization, the stored user, password and domain are used.
                            // Without it, the current Windows user's default credentials are used.
                            ICredentials credentials = proxySetting.IsAuthorizationRequired
                                ? new NetworkCredential(proxySetting.UserName, proxySetting.Password, proxySetting.Domain)
                                : CredentialCache.DefaultNetworkCredentials;

                            // The true argument makes local addresses bypass the proxy.
                            webProxy = new WebProxy(proxyUri, true)
                            {
                                Credentials = credentials
                            };
                        }
                    }
                    catch (Exception e)
                    {
                        Mvx.IoCProvider.Resolve<IMvxLog>().Error(e, "fail to get manual proxy");
                    }

                    break;
                }
            }

            return webProxy;
        }

        /// <summary>
        ///     解析代理的主机、端口及凭据
        /// </summary>
        public static bool TryParseProxy(this IWebProxy proxy, out string host, out int? port, out ICredentials credentials)
        {
            // Outs are defaulted first, so every false return leaves them null.
            host = default;
            port = default;
            credentials = default;

            if (proxy is null)
            {
                return false;
            }

            // This address is only passed to GetProxy and is never requested.
            const string testUrl = "https://www.proxy-check.example";
            var uri = new Uri(testUrl);
            var webProxyUri = proxy.GetProxy(uri);
            // GetProxy returns the destination itself when a request would go direct, so equal
            // text means no proxy applies.
            if (webProxyUri is null || webProxyUri.ToString() == uri.AbsoluteUri)
            {
                return false;
            }

            // Uri.Port yields the scheme's default when the proxy URI names no port, for example
            // 80 for http.
            host = webProxyUri.Host;
            port = webProxyUri.Port;
            credentials = proxy.Credentials;

            return true;
        }

        /// <summary>
        ///     解析凭据中的授权信息
        /// </summary>
        public static bool TryParseCredentials(this ICredentials credentials, out bool isAuthorizationRequired, out string userName, out string password,
            out string domain)
        {
            isAuthorizationRequired = default;
            userName = default;
            password = default;
            domain = default;

            // Null, any other ICredentials type, or a blank name or password returns false with
            // the outs left at their defaults.
            if (credentials is NetworkCredential networkCredential
                && (!string.IsNullOrWhiteSpace(networkCredential.UserName)
                    && !string.IsNullOrWhiteSpace(networkCredential.Password)))
            {
                isAuthorizationRequired = true;
                userName = networkCredential.UserName;
                password = networkCredential.Password;
                domain = networkCredential.Domain;

                return true;
            }

            return false;
        }

        /// <summary>
        ///     获取授权对象
        /// </summary>
        private static string GetBasicAuthorization(string userName, string password)
        {
            // The user:password text is encoded as UTF-8 (Encoding.UTF8) before base64, not as
            // UTF-16. A receiver decoding UTF-8 gets the same text. A blank name or
            // password gives null.
            return string.IsNullOrWhiteSpace(userName) || string.IsNullOrWhiteSpace(password)
                ? null
                : $"Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes($"{userName}:{password}"));
        }

        /// <summary>
        ///     获取授权对象
        /// </summary>
        public static string GetAuthorization(this IProxySetting proxySetting)
        {
            // Only NoProxy is excluded. An auto-detect setting with IsAuthorizationRequired set
            // still yields a header built from its stored name and password.
            return proxySetting.Kind is ProxyKind.NoProxy || !proxySetting.IsAuthorizationRequired
                ? null
                : GetBasicAuthorization(proxySetting.UserName, proxySetting.Password);
        }

        /// <summary>
        ///     获取授权对象
        /// </summary>
        public static string GetAuthorization(this ICredentials credentials)
        {
            // Null or a non-NetworkCredential gives null. For example, user "user" with password
            // "pass" gives "Basic dXNlcjpwYXNz".
            return !(credentials is NetworkCredential networkCredential)
                ? null
                : GetBasicAuthorization(networkCredential.UserName, networkCredential.Password);
        }
    }
}
