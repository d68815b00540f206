/*
 * Downloads a URL over HTTP, optionally through a proxy from the IoC container, and caches the
 * bytes in a file under the download cache directory. Later calls with the same url or fileName
 * return the cached file without any request, and Delete removes that file.
 */
using Flurl;
using garriTra.Models.Client;
using Microsoft.Extensions.Logging;
using MvvmCross;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace garriTra.Client.Core.Download
{
    public class DownloadManager : IDownloadManager
    {
        private readonly ILogger _logger;
        private readonly IProxyManager? _proxyManager;

        public DownloadManager(ILogger logger)
        {
            _logger = logger;
            // TryResolve leaves _proxyManager null when no IProxyManager is registered, so the
            // handler then gets no explicit proxy.
            Mvx.IoCProvider!.TryResolve(out _proxyManager);
        }

        public async Task<(byte[] file, string fullPath)> Download(string url, string? fileName = null, Action<IDownloadManager.DownloadProgress>? reportProgress = null, CancellationToken token = default)
        {
            try
            {
                // A given fileName overrides the url-derived name; Delete builds the path the same
                // way, so both target one file.
                var path = string.IsNullOrEmpty(fileName) ? Config.GetDownloadCachePath(url) : Path.Combine(Config.DownloadCachePath, fileName);
                // Creates any missing parent folders, including subfolders inside fileName, so the
                // later write can succeed.
                Directory.CreateDirectory(Path.GetDirectoryName(path)!);
                // Any existing file counts as a cache hit; its age and size are not checked.
                if (File.Exists(path))
                {
                    return (File.ReadAllBytes(path!), path);
                }
                byte[] result;
                IWebProxy? webProxy = _proxyManager?.GetProxy();
                HttpClientHandler handler = new HttpClientHandler { Proxy = webProxy };
                using (handler)
                using (var http = new HttpClient(handler))
                {
                    if (reportProgress is not null)
                    {
                        // ResponseHeadersRead returns before the body is buffered, so progress can
                        // be reported chunk by chunk.
                        var response = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token).ConfigureAwait(false);
                        response.EnsureSuccessStatusCode();
                        // The length is -1 when the server sends no Content-Length, so progress
                        // consumers must accept an unknown total.
                        long length = response.Content.Headers.ContentLength ?? -1;
                        using (var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                        {
                            var buffer = new byte[65535];
                            using (var ms = new MemoryStream())
                            {
                                long receive = 0;
                                int size;
                                while ((size = await stream.ReadAsync(buffer, 0, buffer.Length, token).ConfigureAwait(false)) != 0)
                                {
                                    token.ThrowIfCancellationRequested();
                                    await ms.WriteAsync(buffer, 0, size, token).ConfigureAwait(false);
                                    receive += size;
                                    // Progress is cumulative, e.g. reads of 65535 then 34465 bytes
                                    // report 65535 then 100000 of 100000.
                                    reportProgress?.Invoke(new IDownloadManager.DownloadProgress(receive, length));
                                }
                                result = ms.ToArray();
                            }
                        }
                    }
                    else
                    {
                        result = await http.GetByteArrayAsync(url).ConfigureAwait(false);
                    }

                    // A failed cache write does not fail the download; the bytes are still
                    // returned.
                    try
                    {
                        File.WriteAllBytes(path, result);
                    }
                    catch (Exception e)
                    {
                        _logger.LogError(e, $"Failed to write download file to {path}");
                        // An empty path tells the caller that nothing was cached.
                        path = string.Empty;
                    }
                }

                return (result, path);
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"Failed to download {url}");
                // Rethrowing keeps the original exception and stack after logging, including HTTP
                // and cancellation errors.
                throw;
            }
        }

        public Task Delete(string url, string? fileName = null)
        {
            var path = string.IsNullOrEmpty(fileName) ? Config.GetDownloadCachePath(url) : Path.Combine(Config.DownloadCachePath, fileName);
            if (File.Exists(path)) File.Delete(path);
            return Task.CompletedTask;
        }
    }
}
