// Stands in for the product's web service: the HTTP side — listens on 127.0.0.1 only, parses the
// request the way the client sends it (query for GET/DELETE, JSON body otherwise, X-LORNERIX-* headers)
// and writes the reply envelope {code, message, time, body, actions, traces, error}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace garriTra.WebService
{
    /// <summary>
    /// The stand-in's own error codes (the client's ErrorCode enum is declared nowhere); 0 is success.
    /// </summary>
    public enum ErrorCode
    {
        Ok = 0,
        Failed = 1,
        NeedLogin = 2,
        LoginFail = 3,
        NotFound = 4,
        DeviceNotRegistered = 5,
        AuthorizationRequired = 6,
        BadRequest = 7
    }

    public class ApiRequest
    {
        public string Method { get; set; }
        public string Path { get; set; }
        public Dictionary<string, string> Query { get; set; }
        public JToken Body { get; set; }
        /// <summary>The body as received.</summary>
        public byte[] RawBody { get; set; }
        public WebHeaderCollection Headers { get; set; }
        public string BaseAddress { get; set; }

        public string AppKey => Headers["X-LORNERIX-APPKEY"];

        public string SessionId
        {
            get
            {
                var token = Headers["X-LORNERIX-ACCESS-TOKEN"];
                if (string.IsNullOrEmpty(token))
                {
                    var auth = Headers["Authorization"];
                    if (auth != null && auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                        token = auth.Substring(7).Trim();
                }
                return string.IsNullOrEmpty(token) ? null : token;
            }
        }

        /// <summary>A value from the query or the JSON body, names matched without case.</summary>
        public string Value(string name)
        {
            if (Query.TryGetValue(name, out var value))
                return value;
            if (Body is JObject body)
            {
                var property = body.Properties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
                if (property != null && property.Value.Type != JTokenType.Null)
                    return property.Value.Type == JTokenType.String ? (string) property.Value : property.Value.ToString(Formatting.None);
            }
            return null;
        }
    }

    public class ApiReply
    {
        public int Status { get; set; } = 200;
        public ErrorCode Code { get; set; }
        public string Message { get; set; } = "ok";
        public JToken Body { get; set; }
        public byte[] Raw { get; set; }
        /// <summary>The address a redirect goes to.</summary>
        public string Location { get; set; }

        public static ApiReply Ok(object body) =>
            new ApiReply { Body = body == null ? JValue.CreateNull() : body as JToken ?? JToken.FromObject(body) };

        public static ApiReply Error(ErrorCode code, string message, int status = 200) =>
            new ApiReply { Status = status, Code = code, Message = message };

        public static ApiReply File(byte[] bytes) => new ApiReply { Raw = bytes };

        /// <summary>An HTML page (the sign-in page).</summary>
        public static ApiReply Page(string html) => new ApiReply { Raw = Encoding.UTF8.GetBytes(html), ContentType = "text/html; charset=utf-8" };

        /// <summary>The type of a raw reply; a file when none.</summary>
        public string ContentType { get; set; }

        public static ApiReply Redirect(string location) => new ApiReply { Status = 302, Location = location, Raw = new byte[0] };
    }

    public sealed class WebServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Routes _routes;
        private CancellationTokenSource _stop;
        private Task _loop;

        public WebServer(int port, ServiceData data)
        {
            Port = port;
            Data = data;
            BaseAddress = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(BaseAddress);
            _routes = new Routes(data);
        }

        public int Port { get; }
        public string BaseAddress { get; }
        public ServiceData Data { get; }

        public void Start()
        {
            _listener.Start();
            _stop = new CancellationTokenSource();
            _loop = Task.Run(Loop);
        }

        private async Task Loop()
        {
            while (!_stop.IsCancellationRequested)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception) when (_stop.IsCancellationRequested || !_listener.IsListening)
                {
                    return;
                }
                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            ApiReply reply;
            try
            {
                reply = _routes.Dispatch(Read(context.Request));
            }
            catch (JsonException e)
            {
                reply = ApiReply.Error(ErrorCode.BadRequest, "invalid JSON: " + e.Message, 400);
            }
            catch (Exception e)
            {
                reply = ApiReply.Error(ErrorCode.Failed, e.Message, 500);
            }

            try
            {
                Write(context.Response, reply);
            }
            catch (Exception)
            {
                // the client went away
            }
        }

        private ApiRequest Read(HttpListenerRequest request)
        {
            var query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var key in request.QueryString.AllKeys.Where(k => k != null))
                query[key] = request.QueryString[key];

            JToken body = null;
            byte[] raw = null;
            if (request.HasEntityBody)
            {
                using (var copy = new MemoryStream())
                {
                    request.InputStream.CopyTo(copy);
                    raw = copy.ToArray();
                }
                var text = (request.ContentEncoding ?? Encoding.UTF8).GetString(raw);
                // a page's form (the sign-in page) is read as the query is
                if ((request.ContentType ?? "").StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
                    foreach (var pair in text.Split('&').Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2))
                        query[Uri.UnescapeDataString(pair[0].Replace('+', ' '))] = Uri.UnescapeDataString(pair[1].Replace('+', ' '));
                // JSON bodies are parsed; others (a multipart upload) are left to the route
                var json = (request.ContentType ?? "").IndexOf("json", StringComparison.OrdinalIgnoreCase) >= 0
                    || text.TrimStart().StartsWith("{") || text.TrimStart().StartsWith("[");
                if (json && !string.IsNullOrWhiteSpace(text))
                    body = JToken.Parse(text);
            }

            var path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            if (path.Length > 1)
                path = path.TrimEnd('/');
            return new ApiRequest
            {
                Method = request.HttpMethod.ToUpperInvariant(),
                Path = path,
                Query = query,
                Body = body,
                RawBody = raw,
                Headers = (WebHeaderCollection) request.Headers,
                BaseAddress = BaseAddress
            };
        }

        private static void Write(HttpListenerResponse response, ApiReply reply)
        {
            response.StatusCode = reply.Status;
            if (reply.Location != null)
                response.RedirectLocation = reply.Location;
            byte[] bytes;
            if (reply.Raw != null)
            {
                response.ContentType = reply.ContentType ?? "application/octet-stream";
                bytes = reply.Raw;
            }
            else
            {
                var failed = reply.Code != ErrorCode.Ok;
                var envelope = new JObject
                {
                    ["code"] = (int) reply.Code,
                    ["message"] = reply.Message,
                    ["time"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                    ["body"] = reply.Body ?? JValue.CreateNull(),
                    ["actions"] = new JArray(),
                    ["traces"] = JValue.CreateNull(),
                    ["error"] = failed
                        ? new JObject { ["code"] = (int) reply.Code, ["message"] = reply.Message }
                        : (JToken) JValue.CreateNull()
                };
                response.ContentType = "application/json; charset=utf-8";
                bytes = Encoding.UTF8.GetBytes(envelope.ToString(Formatting.None));
            }
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.OutputStream.Close();
        }

        public void Dispose()
        {
            _stop?.Cancel();
            try
            {
                if (_listener.IsListening)
                    _listener.Stop();
                _listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
            try
            {
                _loop?.Wait(TimeSpan.FromSeconds(2));
            }
            catch (AggregateException)
            {
            }
        }
    }
}
