/*
 * Sends JSON requests over HTTP to a configurable base address and returns the response body
 * deserialized into the requested response type. The constructor changes process-wide
 * ServicePointManager settings and builds a default header set once, with the track manager's
 * values read at that moment. Every call to SendRequestAsync creates a new handler and client, so
 * a proxy, base address or header set through the setters applies from the next request on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Flurl;
using Microsoft.Extensions.Logging;
using garriTra.Models.Client;
using garriTra.Models.Client.Session;
using garriTra.Models.Helpers;

namespace SlideTools.Client.Transport
{
    internal class HttpApiClient
    {
        /// <summary>
        /// Read once from the product info by the static constructor and sent as the
        /// X-LORNERIX-APIKEY header value.
        /// </summary>
        private static readonly string lorneRixVersion;
        private readonly Dictionary<string, string> _defaultHeaders;
        private readonly ILogger _logger;
        private Uri _baseUri;
        private IWebProxy _proxy;

        static HttpApiClient()
        {
            HttpApiClient.lorneRixVersion = garriTra.Core.ProductInfos.VersionString;
        }

        public HttpApiClient(ILogger logger, ITrackManager trackManager)
        {
            // These ServicePointManager settings apply to the whole process, not just this client.
            ServicePointManager.UseNagleAlgorithm = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            this._logger = logger;
            this._baseUri = HttpApiClient.GetUri((string) null);
            // The Shuid and AccessToken values are copied here, so later changes on the track
            // manager are not picked up.
            this._defaultHeaders = new Dictionary<string, string>()
            {
                ["X-LORNERIX-PRODUCT"] = garriTra.Core.ProductInfos.Product,
                ["X-LORNERIX-APIKEY"] = HttpApiClient.lorneRixVersion,
                ["X-LORNERIX-SHUID"] = trackManager.Shuid,
                ["X-LORNERIX-ACCESS-TOKEN"] = trackManager.AccessToken
            };
        }

        /// <summary>
        /// A null argument falls back to the built-in default host.
        /// </summary>
        private static Uri GetUri(string baseUrl) => new Uri(baseUrl ?? "https://api.lornerix.cc/");

        public async Task<TResponse> SendRequestAsync<TResponse>(
          HttpMethod method,
          string uri,
          object data = null,
          CancellationToken token = default (CancellationToken))
          where TResponse : IResponse
        {
            try
            {
                using (HttpClientHandler hc = new HttpClientHandler())
                {
                    hc.Proxy = this._proxy;
                    using (HttpClient httpClient = new HttpClient(hc))
                    {
                        httpClient.Timeout = TimeSpan.FromMilliseconds(30000.0);
                        // Url.Combine joins the parts with exactly one slash, so a base ending in
                        // a slash plus "v1/items" gives no doubled separator.
                        HttpRequestMessage request = new HttpRequestMessage(method, Url.Combine(this._baseUri.ToString(), uri));
                        // Each request also gets a fresh GUID as X-REQUEST-ID, added after the
                        // shared defaults.
                        foreach (KeyValuePair<string, string> keyValuePair in this._defaultHeaders.Concat<KeyValuePair<string, string>>(new Dictionary<string, string>()
                        {
                            {
                                "X-REQUEST-ID",
                                Guid.NewGuid().ToString()
                            }
                        }))
                            request.Headers.Add(keyValuePair.Key, keyValuePair.Value);
                        if (method == HttpMethod.Get || method == HttpMethod.Delete)
                        {
                            // The data object is serialized to JSON and read back as a dictionary
                            // to become query parameters, and null values are dropped. For
                            // example, a Page of 2 and a null Name yield only a page parameter.
                            if (data != null)
                                request.RequestUri = request.RequestUri.SetQueryParams(JsonHelper.Deserialize<Dictionary<string, object>>(JsonHelper.Serialize(data)), NullValueHandling.Remove).ToUri();
                        }
                        else
                            request.Content = new StringContent(JsonHelper.Serialize(data), Encoding.UTF8, "application/json");
                        HttpResponseMessage response = await httpClient.SendAsync(request, HttpCompletionOption.ResponseContentRead, token).ConfigureAwait(false);
                        // A non-success status throws here, and the catch below logs it.
                        response.EnsureSuccessStatusCode();
                        TResponse result = JsonHelper.Deserialize<TResponse>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                        // A body that deserializes to null is treated as a failure and goes
                        // through the same logging path.
                        if (result != null)
                            return result;
                        throw new NullReferenceException();
                    }
                }
            }
            catch (Exception ex)
            {
                this._logger.LogError(ex, $"Http请求报错:{method} {uri} {ex.Message}");
                // The exception is rethrown unchanged, so callers still see the original
                // exception.
                throw;
            }
        }

        public void SetBaseUrl(string uri) => this._baseUri = HttpApiClient.GetUri(uri);

        public void SetPrimaryHeader(string s) => this._defaultHeaders["X-LORNERIX-PRODUCT"] = s;

        public void SetSecondaryHeader(string version) => this._defaultHeaders["X-LORNERIX-APIKEY"] = version;

        public void SetProxy(IWebProxy proxy) => this._proxy = proxy;
    }
}
