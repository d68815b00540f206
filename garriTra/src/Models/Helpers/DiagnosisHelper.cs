/*
 * Collects support diagnostics in two independent ways: an anonymous object describing the device,
 * host and client, and a zip of config and log files returned as a byte array. Neither method
 * calls the other; GetDiagnostic embeds whatever an optional callback returns as its logs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using garriTra.Core;
using garriTra.Models.Plugin;
using garriTra.Models.Services;

namespace garriTra.Models.Helpers
{
    public static class DiagnosisHelper
    {
        public static async Task<object> GetDiagnostic(Func<Task<object>> handleLogs = null)
        {
            // If no IAddin is registered, addin stays null and RuntimeVersion becomes null rather
            // than throwing.
            Mvx.IoCProvider.TryResolve<IAddin>(out IAddin addin);

            // Without a callback Logs is null; otherwise the awaited result is stored unchanged in
            // Client.Logs.
            var logs = handleLogs != null ? await handleLogs() : null;

            var diagnosis = new {
                Device = new {
                    Name = DeviceHolder.Lambda,
                    OperatingSystem = DeviceHolder.Kappa
                },
                Host = new {
                    RuntimeVersion = addin?.App.Version,
                    Name = DeviceHolder.Xi,
                    Culture = DeviceHolder.Nu
                },
                Client = new {
                    Channel = ChannelNameFormatter.Format(ChannelSource.Current),
                    Version = ProductInfos.VersionString,
                    Logs = logs
                }
            };

            return diagnosis;
        }

        public static async Task<byte[]> GetLogsStreamAsync()
        {
            Dictionary<string, string> logFiles = new Dictionary<string, string>();

            {
                logFiles["NLogConfig.xml"] = Path.Combine(DeviceHolder.Tau, "Config/NLogConfig.xml");
            }

            // Keys are paths relative to each scanned directory, e.g. "/d/logs/a/b.txt" under
            // "/d/logs" becomes "a/b.txt"; a later directory overwrites an earlier key with the
            // same relative path.
            foreach (var directory in new List<string> {SharedInstanceHolder30.Instance01, ErrorMessages.DebugsDirectory})
            {
                foreach (var filePath in Directory.GetFiles(directory, "*", SearchOption.AllDirectories))
                {
                    logFiles[filePath.Substring(directory.Length + 1)] = filePath;
                }
            }

            using(var stream = new MemoryStream())
            {
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, false))
                {
                    foreach (var item in logFiles.Where(logFile => File.Exists(logFile.Value)))
                    {
                        // Exceptions are swallowed so one unreadable file does not abort the
                        // archive; the entry already created for it stays in the zip.
                        try
                        {
                            var entry = zip.CreateEntry(item.Key);
                            using (var originalFileStream = entry.Open())
                            using (var zipFileStream = new FileStream(item.Value, FileMode.Open, FileAccess.Read))
                                await zipFileStream.CopyToAsync(originalFileStream);
                        }
                        catch
                        {
                        }
                    }

                    // Disposing the archive writes the zip's central directory, so it must happen
                    // before ToArray; MemoryStream.ToArray still works after the stream is closed.
                    zip.Dispose();
                    return stream.ToArray();
                }
            }
        }
    }
}
