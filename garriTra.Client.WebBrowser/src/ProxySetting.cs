/*
 * Proxy configuration that WebBrowserService receives from the client as a JSON string and later
 * passes to the view model each time the window is shown. All values are settable, and only the
 * constructor populates them during deserialization.
 */
using garriTra.Models.Proxy;
using Newtonsoft.Json;

namespace garriTra.Client.WebBrowser
{
    public class ProxySetting : IProxySetting
    {
        /// <summary>
        /// Makes Json.NET build the object through this constructor, matching JSON property names
        /// to parameter names.
        /// </summary>
        [JsonConstructor]
        public ProxySetting(ProxyKind kind, string host, int? port, bool isAuthorizationRequired, string userName, string password, string domain)
        {
            this.Kind = kind;
            this.Host = host;
            this.Port = port;
            this.IsAuthorizationRequired = isAuthorizationRequired;
            this.UserName = userName;
            this.Password = password;
            this.Domain = domain;
        }

        public ProxyKind Kind { get; set; }

        public string Domain { get; set; }

        public string Host { get; set; }

        public int? Port { get; set; }

        public bool IsAuthorizationRequired { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }
    }
}
