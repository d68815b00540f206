/*
 * Declares the HTTP session a client works through: it builds URLs, sends typed requests and file
 * uploads, downloads data or files with progress reports, and sets the host, app key, session,
 * proxy and clock used by later calls. It also clears cached entries, and it must be disposed
 * because it extends IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Models.Session;
using Vanara.PInvoke;

#nullable enable

namespace garriTra.Client.Models.Http
{
    internal interface ISession : IDisposable
    {
        /// <summary>
        /// Because parameters is dynamic, its members are bound only at run time, so the compiler
        /// does not check what is passed.
        /// </summary>
        Uri GetFullUrl(string uri, dynamic? parameters = null);
        Uri BuildAuthUrl(string callback);

        /// <summary>
        /// TResponse must implement IResponse, and an omitted expiration arrives as TimeSpan.Zero.
        /// </summary>
        Task<TResponse> Request<TResponse>(
            HttpMethod method,
            string uri,
            dynamic? data = null,
            CancellationToken token = default,
            TimeSpan expiration = default
        ) where TResponse : IResponse;

        Task<TResponse> Upload<TResponse>(
            HttpMethod method,
            string uri,
            Dictionary<string, string> filePaths,
            CancellationToken token = default
        ) where TResponse : IResponse;

        Task<byte[]> Download(string url, CancellationToken token = default);

        /// <summary>
        /// The progress callback takes two long values and a double.
        /// </summary>
        Task Download(
            string url,
            string fileName,
            Action<long, long, double> reportProgress,
            CancellationToken token = default
        );

        void SetHost(string host);
        void SetAppKey(string appKey);
        void SetSession(string sessionId);
        void SetProxy(IWebProxy proxy);
        void SyncTime(long timestamp);
        void ClearCache(Func<string, bool>? filter = null, string? regionName = null);
    }
}
