/*
 * Runs a small loopback HTTP server and raises Received with the body of each POST it gets. Start
 * works on a background task under an async lock, so overlapping calls run one after another. Each
 * run stops any running server, picks the first free TCP port counting up from 12333, records the
 * base address in LocalHost and begins listening. All routes return the same OK response with
 * permissive CORS headers, so OPTIONS preflights and GETs succeed without side effects.
 */
namespace garriTra.Client.Models.Server
{
    using garriTra.Core.Resources;
    using garriTra.IoC;
    using garriTra.Models.Event;
    using Nito.AsyncEx;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.NetworkInformation;
    using System.Threading.Tasks;

    internal sealed class HttpServerManager
    {
        public event EventHandler<EventArgs<string>> Received;

        HttpServer _server;
        public string LocalHost { get; private set; }

        readonly AsyncLock _lock;

        public HttpServerManager()
        {
            _lock = new AsyncLock();
        }

        public void Start()
        {
#pragma warning disable 4014
            // Start returns before the server is listening, and LocalHost keeps its previous value
            // until this task sets it; failures are only logged.
            Task.Run(async () => {
#pragma warning restore 4014
                using (await _lock.LockAsync())
                {

                    try
                    {
                        Stop();
                        // Tries ports 12333 to 12342; if all ten are taken, FirstOrDefault yields
                        // 0.
                        var port = GetAvailablePort(12333, 10);
                        LocalHost = $"http://127.0.0.1:{port}";
                        RunHttpServer(port);
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(ex, "fail to start http server.");
                    }
                }
            });
        }


        public void Stop()
        {
            try
            {
                // Errors are logged rather than thrown, so Start still goes on to bind a new
                // server.
                _server?.Stop();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "fail to stop http server.");
            }
        }

        void RunHttpServer(int port)
        {
            // A single response instance is shared by every route and request.
            var response = HttpBuilder.InternalServerOk();
            response.Headers = new Dictionary<string, string>
            {
                {"Access-Control-Allow-Origin", "*"},
                {"Access-Control-Allow-Methods", "*"},
                {"Access-Control-Allow-Headers", "*"}
            };

            var routes = new List<Route> {
                new Route
                {
                    // ".*" matches any URL, so the request method alone decides which route
                    // handles it.
                    UrlRegex = ".*",
                    Method = "OPTIONS",
                    Handle = x => response,
                },
                new Route
                {
                    UrlRegex = ".*",
                    Method = "GET",
                    Handle = x => response,
                },
                new Route
                {
                    UrlRegex = ".*",
                    Method = "POST",
                    Handle = x => {
                        var content = x.Content;

                        // Subscribers run before the response is returned, so a slow handler
                        // delays the reply.
                        Received?.Invoke(this,new EventArgs<string>(content));

                        return response;
                    }
                }
            };
            _server = new HttpServer(port, routes);
            _server.Listen();
        }

        static int GetAvailablePort(int startingPort, int maxTry)
        {
            try
            {
                // Only active TCP listeners count as in use, and the snapshot can change before
                // the server binds.
                var portsInUse = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Select(p => p.Port);
                return Enumerable.Range(startingPort, maxTry).FirstOrDefault(port => !portsInUse.Contains(port));
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "fail to get available port");
                // Falls back to the first candidate, 12333, when the port query fails.
                return startingPort;
            }
        }
    }

    /// <summary>
    /// Pairs a URL pattern and HTTP method with the function that turns a request into a response.
    /// </summary>
    class Route
    {
        public string Name { get; set; }
        public string UrlRegex { get; set; }
        public string Method { get; set; }
        public Func<HttpRequest, HttpResponse> Handle { get; set; }
    }
}
