/*
 * Builds the recent-presentations menu by merging three sources of history: PowerPoint MRU
 * registry keys for each Office version, a WPS Office registry key, and `.ppt*` shortcuts in the
 * user's Recent folder. `GetLifeRecords` concatenates the sources, drops records whose Name is
 * null, sorts newest first, keeps one record per path and caps the list at twelve. It then starts
 * a background task that attaches thumbnails to those same record objects. The constructor loads
 * the list once, and `OnClick` reloads it.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using DocumentFormat.OpenXml.Packaging;
using garriTra.App.Helpers;
using garriTra.App.Models;
using garriTra.Helpers;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.TimeHelper;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Views;
using MvvmCross.ViewModels;
using WshRuntimeLibrary = IWshRuntimeLibrary;
using Version = garriTra.Helpers.ApplicationHelper.Version;
using System.Windows.Forms;
using MoreLinq;

#endregion

namespace garriTra.App.ViewModels.Menus
{
    public class RecentMenuViewModel : MenuViewModel
    {
        /// <summary>
        /// The list is built as soon as the view model is created, which also starts thumbnail
        /// loading.
        /// </summary>
        public RecentMenuViewModel() : base(MenuKind.Recent, true)
        {
            _records = GetLifeRecords();
        }

        /// <summary>
        /// This is false for a null or empty list. Because it is derived from `Records`, it only
        /// updates when its change is raised explicitly.
        /// </summary>
        public bool IsEditorVisible => Records?.Any() == true;

        public List<Record> Records
        {
            get => _records;
            set => SetProperty(ref _records, value);
        }

        /// <summary>
        /// The command is created on first access and cached in `_openPowerPointCommand`.
        /// </summary>
        public IMvxCommand<Record> OpenPowerPointCommand =>
            _openPowerPointCommand ??= new MvxCommand<Record>(OpenPowerPoint);

        private void OpenPowerPoint(Record record)
            => OfficeHelper.OpenOfficeFile(record.Path);

        public override async Task OnClick()
        {
            Records = GetLifeRecords();

            // Setting `Records` notifies only `Records`, so the derived visibility must be raised
            // separately afterwards.
            await RaisePropertyChanged(nameof(IsEditorVisible));

            await Task.CompletedTask;
        }

        private List<Record> GetLifeRecords()
        {
            var job = GetJobRecords();
            var wps = GetWpsRecords();
            var jump = GetJumpListRecords();
            // Sorting happens before `DistinctBy`, so the newest entry per path survives. For
            // example, one path seen by WPS at 10:00 and by the jump list at 9:00 keeps only the
            // 10:00 record.
            var records = job.Concat(wps).Concat(jump).Where(record => record.Name != null)
                .OrderByDescending(record => record.LastAccessTime).DistinctBy(record => record.Path).Take(12).ToList();

            // This is not awaited, so the list is returned before any thumbnail exists. Records
            // receive images later through `SetThumbnail`. Any failure, such as a file that is
            // missing or not an Open XML package, is swallowed so the loop moves on to the next
            // record.
            Task.Run(async () =>
            {
                foreach( var record in records )
                {
                    try
                    {
                        using var presentationDocument = PresentationDocument.Open(record.Path, false);
                        using var stream = presentationDocument.ThumbnailPart?.GetStream(FileMode.Open);

                        // Presentations without a thumbnail part are skipped.
                        if( stream == null )
                        {
                            continue;
                        }

                        using var memoryStream = new MemoryStream();
                        await stream.CopyToAsync(memoryStream);

                        var array = memoryStream.ToArray();

                        record.SetThumbnail(array);
                    }
                    catch( Exception )
                    {
                    }
                }
            });

            return records;
        }

        private static IEnumerable<Record> GetJobRecords()
        {
            // Only `Version` values numerically above 11 are used, and each becomes an `{n}.0`
            // key. A value of 16, for example, gives `Office\16.0\PowerPoint\File MRU`.
            var versions = Enum.GetValues(typeof(Version)).OfType<Version>()
                .Where(officeVersion => (int) officeVersion > 11).ToList();
            var keys = versions.Select(version => string.Format(@"Software\Microsoft\Office\{0}.0\PowerPoint\File MRU", (int) version)).Concat(versions.Select(version =>
            {
                var fileMru = string.Format("SOFTWARE\\Microsoft\\Office\\{0}.0\\PowerPoint\\User MRU", (int) version);
                using var registryKey = Registry.CurrentUser.OpenSubKey(fileMru);
                var folder = registryKey?.GetSubKeyNames().FirstOrDefault(s => s.StartsWith("LiveId_"));
                return folder == null ? null : Path.Combine(fileMru, folder, "File MRU");
            })).Where(s => s != null);
            foreach( var item in keys )
            {
                using var registryKey = Registry.CurrentUser.OpenSubKey(item) ?? null;
                if( registryKey == null )
                {
                    continue;
                }

                foreach( var key in registryKey.GetValueNames() )
                {
                    var str = registryKey.GetValue(key)?.ToString();
                    if( string.IsNullOrWhiteSpace(str) )
                    {
                        continue;
                    }

                    // Group 1 is the text inside the `[T…]` bracket. Group 2 is an optional third
                    // bracket that may be empty. Group 3, after the `*`, is taken as the file
                    // path.
                    var match = Regex.Match(str, @"^\[.*?\]\[T(.*?)\](|\[.*?\])\*(.*)$");
                    if( !match.Success || match.Groups.Count != 4 )
                    {
                        continue;
                    }

                    // The captured text is parsed as base-16 and read as a Windows file time in
                    // local time.
                    var lastAccessTime = DateTime.FromFileTime(Convert.ToInt64(match.Groups[1].Value, 16));
                    var value = match.Groups[3].Value;

                    yield return new Record(value, lastAccessTime);
                }
            }
        }

        private static IEnumerable<Record> GetWpsRecords()
        {
            using var registryKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Kingsoft\Office\6.0\wpp\RecentFiles\Sequence") ?? null;
            if( registryKey == null )
            {
                yield break;
            }

            foreach( var key in registryKey.GetValueNames() )
            {
                // Each value name is used as the path. Values that do not parse as a long are
                // skipped; the rest are converted through `UnixTimeStampHelper`.
                if( long.TryParse(registryKey.GetValue(key)?.ToString(), out var result) )
                {
                    yield return new Record(key, UnixTimeStampHelper.ConvertToDateTime(result));
                }
            }
        }

        private static IEnumerable<Record> GetJumpListRecords()
        {
            var folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Recent);
            // Creates a COM object from the CLSID and casts it to `WshShell`, so shortcut targets
            // can be read.
            var shell = (WshRuntimeLibrary.WshShell) Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")));
            // The pattern matches shortcut names such as `deck.pptx.lnk`. The access time is the
            // shortcut file's own last write time, not the target's.
            var files = Directory.GetFiles(folderPath, "*.ppt*", SearchOption.TopDirectoryOnly);
            foreach( var item in files )
            {
                var fileInfo = new FileInfo(item);
                var link = (WshRuntimeLibrary.IWshShortcut) shell.CreateShortcut(item);

                yield return new Record(link.TargetPath, fileInfo.LastWriteTime);
            }
        }

        private MvxCommand<Record> _openPowerPointCommand;

        private List<Record> _records;
    }
}
