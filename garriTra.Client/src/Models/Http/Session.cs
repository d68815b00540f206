using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Flurl;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Models.Helpers;
using garriTra.Models.Session;

#nullable enable

namespace garriTra.Client.Models.Http
{
    /// <summary>
    /// The REST session of the client: the web service's address, the device's app key and the user's
    /// session, sent with every request (query for GET/DELETE, camel-case JSON body otherwise), the
    /// reply read into the envelope <typeparamref name="TResponse"/>; GET replies may be cached.
    /// </summary>
    public class Session : ISession
    {
        private static Session? instance;

        /// <summary>
        /// The session of the add-in, on the web service the setting OverriddenHost names.
        /// </summary>
        public static Session Instance => instance ??= new Session(Properties.Settings.Default.OverriddenHost);

        private readonly string? _baseHost;
        private readonly ConcurrentDictionary<string, CacheEntry> _cache = new ConcurrentDictionary<string, CacheEntry>();
        private string? _host;
        private string? _appKey;
        private string? _sessionId;
        private IWebProxy? _proxy;
        private long _timeOffset;
        private HttpClient? _http;

        /// <param name="baseHost">the web service's address; the host set by <see cref="SetHost"/> takes its place</param>
        public Session(string? baseHost)
        {
            _baseHost = string.IsNullOrWhiteSpace(baseHost) ? null : baseHost;
        }

        /// <summary>
        /// The web service's time, as last synchronized (Unix milliseconds).
        /// </summary>
        public long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + _timeOffset;

        private string Host => _host ?? _baseHost ?? throw new InvalidOperationException("the web service's address (setting OverriddenHost) is not set");

        private HttpClient Http
        {
            get
            {
                if (_http == null)
                {
                    var handler = new HttpClientHandler { Proxy = _proxy, UseProxy = _proxy != null };
                    _http = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };
                }
                return _http;
            }
        }

        public Uri GetFullUrl(string? uri = null, dynamic? parameters = null)
        {
            var url = new Url(Host);
            if (!string.IsNullOrEmpty(uri))
                url = Uri.TryCreate(uri, UriKind.Absolute, out var absolute) && absolute.Scheme.StartsWith("http")
                    ? new Url(uri)
                    : url.AppendPathSegment(uri);
            if ((object?) parameters != null)
                url = url.SetQueryParams(ToQuery((object) parameters), NullValueHandling.Remove);
            return url.ToUri();
        }

        /// <summary>
        /// The address that signs the browser in with this device and session, then goes on to <paramref name="callback"/>.
        /// </summary>
        public Uri BuildAuthUrl(string callback)
        {
            return GetFullUrl("/auth", new { appKey = _appKey, session = _sessionId, callback });
        }

        public async Task<TResponse> Request<TResponse>(HttpMethod method, string uri, dynamic? data = null,
            CancellationToken token = default, TimeSpan expiration = default) where TResponse : IResponse
        {
            var request = CreateRequest(method, uri, (object?) data);
            var key = CacheKey(request.RequestUri);
            var cached = method == HttpMethod.Get && expiration > TimeSpan.Zero;
            if (cached && _cache.TryGetValue(key, out var entry) && entry.Expires > DateTime.UtcNow && entry.Value is TResponse hit)
                return hit;

            var response = await Send<TResponse>(request, token).ConfigureAwait(false);
            if (cached && response.IsSuccessful)
                _cache[key] = new CacheEntry(response, DateTime.UtcNow + expiration, null);
            return response;
        }

        public async Task<TResponse> Upload<TResponse>(HttpMethod method, string uri, Dictionary<string, string> filePaths,
            CancellationToken token = default) where TResponse : IResponse
        {
            var request = CreateRequest(method, uri, null);
            var content = new MultipartFormDataContent();
            foreach (var file in filePaths)
            {
                var part = new ByteArrayContent(File.ReadAllBytes(file.Value));
                content.Add(part, file.Key, Path.GetFileName(file.Value));
            }
            request.Content = content;
            return await Send<TResponse>(request, token).ConfigureAwait(false);
        }

        /// <summary>
        /// Posts the feedback archive (logs and form); null when the web service refuses it.
        /// </summary>
        public async Task<FeedbackResultModel?> Feedback(string filePath, CancellationToken token = default)
        {
            var response = await Upload<Response<FeedbackResultModel>>(HttpMethod.Post, "/feedback",
                new Dictionary<string, string> { ["file"] = filePath }, token).ConfigureAwait(false);
            return response.IsSuccessful ? response.Body : null;
        }

        public async Task<byte[]> Download(string url, CancellationToken token = default)
        {
            using (var response = await Http.SendAsync(CreateRequest(HttpMethod.Get, url, null), token).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Writes the file as it comes; <paramref name="reportProgress"/> gets the bytes received, the
        /// total (0 when the server does not say) and the percentage.
        /// </summary>
        public async Task Download(string url, string fileName, Action<long, long, double> reportProgress, CancellationToken token = default)
        {
            using (var response = await Http.SendAsync(CreateRequest(HttpMethod.Get, url, null), HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                var total = response.Content.Headers.ContentLength ?? 0;
                using (var input = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                using (var output = File.Create(fileName))
                {
                    var buffer = new byte[81920];
                    long received = 0;
                    int read;
                    while ((read = await input.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false)) > 0)
                    {
                        await output.WriteAsync(buffer, 0, read, token).ConfigureAwait(false);
                        received += read;
                        reportProgress?.Invoke(received, total, total > 0 ? received * 100.0 / total : 0);
                    }
                }
            }
        }

        /// <summary>
        /// null goes back to the address of the setting.
        /// </summary>
        public void SetHost(string? host)
        {
            _host = string.IsNullOrWhiteSpace(host) ? null : host;
        }

        public void SetAppKey(string appKey)
        {
            _appKey = string.IsNullOrEmpty(appKey) ? null : appKey;
        }

        public void SetSession(string sessionId)
        {
            _sessionId = string.IsNullOrEmpty(sessionId) ? null : sessionId;
            // what was cached belongs to the previous user
            ClearCache();
        }

        public void SetProxy(IWebProxy proxy)
        {
            _proxy = proxy;
            var old = _http;
            _http = null;
            old?.Dispose();
        }

        public void SyncTime(long timestamp)
        {
            _timeOffset = timestamp - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// Drops the cached replies whose key (path and query, as "contents?type=..") <paramref name="filter"/>
        /// accepts, of <paramref name="regionName"/> or of any region when it is null; all of them without a filter.
        /// </summary>
        public void ClearCache(Func<string, bool>? filter = null, string? regionName = null)
        {
            foreach (var entry in _cache.ToList())
                if ((filter == null || filter(entry.Key)) && (regionName == null || entry.Value.Region == regionName))
                    _cache.TryRemove(entry.Key, out _);
        }

        public void Dispose()
        {
            _http?.Dispose();
            _http = null;
            _cache.Clear();
        }

        private HttpRequestMessage CreateRequest(HttpMethod method, string uri, object? data)
        {
            var query = method == HttpMethod.Get || method == HttpMethod.Delete ? data : null;
            var request = new HttpRequestMessage(method, GetFullUrl(uri, query));
            request.Headers.Add("X-LORNERIX-PRODUCT", garriTra.Core.ProductInfos.Product);
            request.Headers.Add("X-LORNERIX-APIKEY", garriTra.Core.ProductInfos.VersionString);
            request.Headers.Add("X-LORNERIX-TIMESTAMP", Now.ToString());
            request.Headers.Add("X-REQUEST-ID", Guid.NewGuid().ToString());
            if (_appKey != null)
                request.Headers.Add("X-LORNERIX-APPKEY", _appKey);
            if (_sessionId != null)
                request.Headers.Add("X-LORNERIX-ACCESS-TOKEN", _sessionId);
            if (query == null && method != HttpMethod.Get && method != HttpMethod.Delete)
                request.Content = new StringContent(JsonHelper.Serialize(data), Encoding.UTF8, "application/json");
            return request;
        }

        /// <summary>
        /// The reply's envelope, whatever the status (a refusal comes with its error); a reply that is
        /// no envelope fails with the status.
        /// </summary>
        private async Task<TResponse> Send<TResponse>(HttpRequestMessage request, CancellationToken token) where TResponse : IResponse
        {
            using (request)
            using (var response = await Http.SendAsync(request, token).ConfigureAwait(false))
            {
                var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                TResponse result;
                try
                {
                    result = JsonHelper.Deserialize<TResponse>(text);
                }
                catch (Newtonsoft.Json.JsonException)
                {
                    response.EnsureSuccessStatusCode();
                    throw;
                }
                if (result == null)
                {
                    response.EnsureSuccessStatusCode();
                    throw new HttpRequestException($"{request.Method} {request.RequestUri}: empty reply");
                }
                return result;
            }
        }

        private static Dictionary<string, object> ToQuery(object parameters)
        {
            return parameters as Dictionary<string, object>
                ?? JsonHelper.Deserialize<Dictionary<string, object>>(JsonHelper.Serialize(parameters))
                ?? new Dictionary<string, object>();
        }

        private static string CacheKey(Uri uri)
        {
            return uri.PathAndQuery.TrimStart('/');
        }

        private class CacheEntry
        {
            public CacheEntry(object value, DateTime expires, string? region)
            {
                Value = value;
                Expires = expires;
                Region = region;
            }

            public object Value { get; }
            public DateTime Expires { get; }
            public string? Region { get; }
        }
    }
}
