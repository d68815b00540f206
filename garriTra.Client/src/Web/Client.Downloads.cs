/*
 * Downloads files and content data over the client's session, caching each url's bytes in a local
 * file whose path FileHelper derives from the url. The text and byte wrappers both go through
 * DownloadBytes, which uses the shared Locks and LockUsers maps to give each url one AsyncLock and
 * a count of its users. Concurrent requests for the same url therefore wait for one another
 * instead of downloading and writing in parallel. Content downloads first ask the server for a
 * file map, and update checks pass the server's answer to ApplyContentUpdates.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using garriTra.Client.Models.Http.Request.Body;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using MvvmCross.Logging;
using Nito.AsyncEx;

namespace garriTra.Client.Web
{
    public partial class Client : IClient, IDisposable
    {
        /// <summary>
        /// Fetches the content's download metadata from "/content" by content id, then downloads
        /// one of its files through DownloadFile; returns null when the response has no body.
        /// </summary>
        public async Task<string> DownloadFileContent2(IContent content, string fileKey,
                                                       CancellationToken token)
        {
            var body = (await Request<Response<ContentDownloadModel>>(HttpMethod.Get,
                                                                      "/content",
                                                                      new ContentIdModel(content.Id),
                                                                      token)
                ).Body;

            if (body == null)
                return null;

            // Falls back to the body's default file when fileKey is null or is not a key of Files.
            var url = fileKey != null && body.Files.ContainsKey(fileKey) ? body.Files[fileKey] : body.DefaultFile();


            var file = await DownloadFile(url, token);

            _ = Task.Run(() =>
                         {
                         }, CancellationToken.None);

            return file;
        }

        /// <summary>
        /// Returns the cache file path, the second tuple item, rather than the bytes; passing false
        /// makes the file be written before the path comes back. Any failure yields null.
        /// </summary>
        public async Task<string> DownloadTextAsync2(string url, CancellationToken token)
        {
            var (_, data) = await DownloadBytes(url, false, token);

            return data;
        }

        /// <summary>
        /// Passing true lets the caller get the bytes without waiting for the disk write; any
        /// failure yields null.
        /// </summary>
        public async Task<byte[]> DownloadBytesAsync2(string url, CancellationToken token)
        {
            var (bytes, _) = await DownloadBytes(url, true, token);

            return bytes;
        }

        /// <summary>
        /// Returns the downloaded or cached bytes together with the cache path derived from the
        /// url; any exception, cancellation included, is logged and becomes (null, null).
        /// </summary>
        public async Task<(byte[] bytes, string file)> DownloadBytes(string url, bool saveInBackground, CancellationToken token)
        {
            try
            {
                // The lock map hands callers arriving together the same lock for a url, and counts
                // them, so the lock stays in the map while any of them still holds or waits on it.
                AsyncLock @lock;
                lock (Locks)
                {
                    @lock = Locks.GetOrAdd(url, _ => new AsyncLock());
                    LockUsers[url] = LockUsers.TryGetValue(url, out var users) ? users + 1 : 1;
                }

                // The per-url lock serialises the existence check, the download and the
                // synchronous write for one url; cancelling while waiting throws into the catch
                // below.
                using (await @lock.LockAsync(token))
                {
                    var tempUrlFilePath = FileHelper.GetFilePathFromUrl(url);
                    byte[] data;
                    // A file already at the cache path skips the network entirely.
                    if (File.Exists(tempUrlFilePath))
                    {
                        data = File.ReadAllBytes(tempUrlFilePath);
                    }
                    else
                    {
                        data = await Session.Download(url, token);

                        if (saveInBackground)
                        {
                            // This write runs after the lock is released, so another caller can
                            // still find no file and download again, which is why it writes to a
                            // unique part file first.
                            _ = Task.Run(() =>
                            {
                                string directoryPath = Path.GetDirectoryName(tempUrlFilePath);
                                DirectoryHelper.CreateDirectory(directoryPath);
                                // Moving a finished part file means the cache path never holds a
                                // half-written file; File.Move does not overwrite, so if another
                                // write already placed the file, the IOException path deletes this
                                // copy.
                                var partPath = tempUrlFilePath + "." + Guid.NewGuid().ToString("N");
                                File.WriteAllBytes(partPath, data);
                                try { File.Move(partPath, tempUrlFilePath); }
                                catch (IOException) { File.Delete(partPath); }
                            }, token);
                        }
                        else
                        {
                            string directoryPath = Path.GetDirectoryName(tempUrlFilePath);
                            DirectoryHelper.CreateDirectory(directoryPath);
                            File.WriteAllBytes(tempUrlFilePath, data);
                        }
                    }

                    if (data == null)
                    {
                        throw new NullReferenceException("File data is null.");
                    }

                    return (data, tempUrlFilePath);
                }
            }
            catch (Exception ex)
            {
                garriTra.IoC.Logger.Error(ex, "fail to download file: " + url);
                return (default, default);
            }
            finally
            {
                // The lock is removed only when the last caller holding or waiting on it finishes,
                // so a new caller cannot create a fresh lock and run alongside a waiter.
                lock (Locks)
                {
                    // With two callers on one url the count goes 1, 2, then back to 1 and 0, and
                    // only the second decrement removes the entries.
                    if (--LockUsers[url] == 0)
                    {
                        LockUsers.Remove(url);
                        Locks.TryRemove(url, out _);
                    }
                }
            }
        }

        public async Task DownloadFileAsync2(string fileUrl, string destFilePath,
                                   Action<long, long, double> reportProgress,
                                   CancellationToken token)
        {
            // Streams straight to destFilePath with progress reporting, bypassing the url cache
            // and its locks.
            await Session.Download(fileUrl, destFilePath, reportProgress, token);
        }

        /// <summary>
        /// Fetches "/contents/updates" and hands the response body to ApplyContentUpdates.
        /// </summary>
        public async Task UpdateContentsState(CancellationToken token)
        {
            var url = "/contents/updates";
            var response =
                await Request<Response<ContentUpdatesModel>>(HttpMethod.Get, url, null, token);

            var updates = response.Body;

            ApplyContentUpdates(updates);
        }
    }
}
