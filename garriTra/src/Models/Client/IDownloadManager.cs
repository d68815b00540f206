/*
 * Defines the contract for downloading a URL, optionally under a file name with progress
 * callbacks, and deleting the result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace garriTra.Models.Client;

public interface IDownloadManager {
    Task<(byte[] file, string fullPath)> Download(string url, string? fileName = null, Action<DownloadProgress>? reportProgress = null, CancellationToken token = default);

    Task Delete(string url, string? fileName = null);

    public record DownloadProgress(long BytesReceived, long TotalBytesToReceive) {
        public long BytesReceived { get; init; } = BytesReceived;

        public long TotalBytesToReceive { get; init; } = TotalBytesToReceive;

        /// <summary>
        /// This is a fraction from 0 to 1, not a percent; 50 of 200 bytes gives 0.25. It is
        /// computed once in the constructor, so changing BytesReceived with a "with" expression
        /// leaves it unchanged.
        /// </summary>
        public double ProgressPercentage { get; } = (double) BytesReceived / TotalBytesToReceive;
    }
}
