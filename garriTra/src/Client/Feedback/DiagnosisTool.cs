using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using garriTra.Core;
using garriTra.Models.Helpers;
using garriTra.Models.Plugin;
using MvvmCross;

namespace garriTra.Client.Feedback;

/// <summary>
/// 诊断信息：a zip holding diagnosis.json (system, PowerPoint and add-in versions, culture) and
/// the product's log folder, for the feedback page to attach.
/// </summary>
internal static class DiagnosisTool
{
    public static async Task<byte[]> DownloadAsync()
    {
        using (var stream = new MemoryStream())
        {
            // leaveOpen keeps the stream usable after the archive is disposed, which writes the
            // central directory.
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                using (var writer = new StreamWriter(zip.CreateEntry("diagnosis.json").Open()))
                {
                    await writer.WriteAsync(JsonHelper.Serialize(GetDiagnosis()));
                }

                var logsFolder = ProductPaths.LogsFolder;
                foreach (var file in Directory.GetFiles(logsFolder, "*", SearchOption.AllDirectories))
                {
                    try
                    {
                        // Log files are open for writing by the logger, so they are shared for
                        // reading.
                        using (var source = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        using (var target = zip.CreateEntry(Path.Combine("Logs", file.Substring(logsFolder.Length).TrimStart('\\', '/'))).Open())
                        {
                            await source.CopyToAsync(target);
                        }
                    }
                    catch (IOException)
                    {
                        // A file that cannot be read is left out of the archive.
                    }
                }
            }

            return stream.ToArray();
        }
    }

    private static object GetDiagnosis()
    {
        // Without a registered add-in the PowerPoint version is null.
        Mvx.IoCProvider.TryResolve<IAddin>(out var addin);

        return new
        {
            Device = new
            {
                Name = Environment.MachineName,
                OperatingSystem = Environment.OSVersion.VersionString
            },
            Host = new
            {
                RuntimeVersion = addin?.App?.Version,
                Culture = CultureInfo.CurrentUICulture.Name
            },
            Client = new
            {
                Version = ProductInfos.VersionString
            }
        };
    }
}
