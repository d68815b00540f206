/*
 * Shows the entries of the current JSON log file on a settings page, with commands to reload them,
 * clear the log files, open the logs location and copy entries to the clipboard.
 * InitializeViewModel stores the current log file path, and every other step reads it: GetLogs
 * parses that file, ClearLogFiles empties it and deletes the files beside it, and ShowLogsFolder
 * opens it. Loading is started without waiting for it, so Logs is replaced later on the main
 * thread while the page is already shown.
 */
namespace garriTra.ViewModels.Settings
{
    using garriTra.Helpers.ClipboardHelper;
    using garriTra.Helpers.FileSystemHelper;
    using garriTra.Themes.Extensions.Helpers;
    using garriTra.Themes.Extensions.Models;
    using Microsoft.Extensions.Logging;
    using MvvmCross.Commands;
    using MvvmCross.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using garriTra.Models.Helpers;
    using garriTra.Properties;
    using MahApps.Metro.Controls.Dialogs;

    [MetroSettings(980, "Settings_Log")]
    public class LogsSettingsViewModel : MetroSettingsModel
    {
        private readonly ILogger _logger;

        private IMvxCommand? _openLogsCommand;
        private IMvxCommand<LogDetail>? _copyLogDetailCommand;
        private IMvxCommand? _copyLogsFolderCommand;
        private string? _logFolder;
        private ObservableCollection<LogDetail> _logs;
        private IMvxCommand? _refreshLogsCommand;
        private LogDetail? _selectedLog;
        private IMvxCommand? _showLogsFolderCommand;

        public LogsSettingsViewModel(ILogger logger) : base(false, false)
        {
            _logger = logger;
            // Starting with an empty collection keeps Logs non-null, so CopyLogsFolder's count
            // check and any bindings work before the first load finishes.
            _logs = new ObservableCollection<LogDetail>();
        }

        public ObservableCollection<LogDetail> Logs
        {
            get => _logs;
            set => SetProperty(ref _logs, value);
        }

        public LogDetail? SelectedLog
        {
            get => _selectedLog;
            set => SetProperty(ref _selectedLog, value);
        }

        public IMvxCommand RefreshLogsCommand
        {
            // Each command is created on its first read, and the same instance is returned on
            // every later read.
            get { return _refreshLogsCommand ?? (_refreshLogsCommand = new MvxCommand(RefreshLogs)); }
        }

        public IMvxCommand ClearLogsCommand
        {
            get { return _openLogsCommand ?? (_openLogsCommand = new MvxAsyncCommand(ClearLogs)); }
        }

        public IMvxCommand ShowLogsFolderCommand
        {
            get { return _showLogsFolderCommand ?? (_showLogsFolderCommand = new MvxCommand(ShowLogsFolder)); }
        }

        public IMvxCommand CopyLogsCommand
        {
            get { return _copyLogsFolderCommand ?? (_copyLogsFolderCommand = new MvxCommand(CopyLogsFolder)); }
        }

        public IMvxCommand<LogDetail> CopyLogDetailCommand
        {
            get
            {
                return _copyLogDetailCommand ?? (_copyLogDetailCommand = new MvxCommand<LogDetail>(CopyLogDetails));
            }
        }

        public override async Task InitializeViewModel()
        {
            // _logFolder receives the current log file path; if it is null or the file is missing,
            // GetLogs loads nothing.
            _logFolder = TelemetryHelper.CurrentLogFile;
            // LoadLogs returns void, so this call does not wait for the file to be read; the
            // awaited completed task only satisfies the async signature.
            LoadLogs();
            await Task.CompletedTask;
        }

        public override async Task FinalizeViewModel()
        {
            await Task.CompletedTask;
        }

        private void RefreshLogs()
        {
            LoadLogs();
        }

        private async Task ClearLogs()
        {
            var result = await this.ShowMessageAsync(Resources.LogsSettings_ClearLogs,
                Resources.LogsSettings_ClearLogs_Ask, MessageDialogStyle.Affirmative);
            // Any result other than the affirmative one leaves the files untouched.
            if (result == MessageDialogResult.Affirmative)
            {
                ClearLogFiles();
                await this.ShowToastAsync("Logs cleared", 3000);
                // Reloading after clearing shows what remains in the current file, which is empty
                // once its truncation succeeded.
                LoadLogs();
            }
        }

        private void ShowLogsFolder()
        {
            // When the current log file exists, its path is opened; otherwise the whole logs
            // folder is opened instead.
            if (_logFolder != null && File.Exists(_logFolder))
            {
                WindowsExplorerHelper.OpenFilePath(_logFolder);
            }
            else
            {
                WindowsExplorerHelper.OpenFolderPath(TelemetryHelper.LogsFolder);
            }
        }

        private void CopyLogsFolder()
        {
            // With no entries loaded, the clipboard is left as it was.
            if (Logs.Count == 0)
            {
                return;
            }

            // Only Error and Warning entries are joined, one per line, using each entry's string
            // form (the logger writes the level names upper-case).
            ClipboardGeneralHelper.SetClipboardData(DataFormats.UnicodeText, string.Join(Environment.NewLine, Logs.Where(detail => detail.Level == "ERROR" || detail.Level == "WARN")));
        }

        private void CopyLogDetails(LogDetail logDetail)
        {
            ClipboardGeneralHelper.SetClipboardData(DataFormats.UnicodeText, logDetail.ToString());
        }

        private async void LoadLogs()
        {
            // GetLogs runs through Try with the label "Loading logs"; because this method is async
            // void, callers get no task to await.
            await this.Try(GetLogs, "Loading logs");
        }

        private void ClearLogFiles()
        {
            // Without a known current file, nothing is cleared, not even the other log files or
            // the crash logs.
            if (string.IsNullOrEmpty(_logFolder))
            {
                return;
            }

            try
            {
                foreach (var file in Directory.GetFiles(TelemetryHelper.LogsFolder))
                {
                    // The current file is emptied rather than deleted, and a failure to write it
                    // is ignored so the loop goes on.
                    if (file == _logFolder)
                    {
                        try
                        {
                            File.WriteAllText(_logFolder, string.Empty);
                        }
                        catch
                        {
                            // ignored
                        }

                        continue;
                    }

                    // A failing delete jumps to the outer catch, so later files and the crash logs
                    // folder stay as they are and only the error is logged.
                    File.Delete(file);
                }

                DirectoryHelper.DeleteAllInDirectory(TelemetryHelper.CrashLogsFolder);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Failed to clear log files");
            }
        }

        private async Task GetLogs()
        {
            if (_logFolder == null || !File.Exists(_logFolder))
            {
                return;
            }

            // FileShare.ReadWrite lets the file be opened while another handle still has it open
            // for writing.
            using var fileStream = new FileStream(_logFolder!, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            using var streamReader = new StreamReader(fileStream);
            var lines = new List<string>();
            string? line;
            while ((line = await streamReader.ReadLineAsync()) != null)
            {
                lines.Add(line);
            }

            // Each line is parsed as one JSON LogDetail; lines that throw become null and are
            // filtered out, so a partly written last line is simply dropped.
            var result = new List<LogDetail>(lines.Select(text =>
            {
                try
                {
                    return JsonHelper.Deserialize<LogDetail>(text);
                }
                catch (Exception)
                {
                    return null;
                }
            }).Where(detail => detail != null).OfType<LogDetail>());

            await AsyncDispatcher.ExecuteOnMainThreadAsync(() =>
            {
                // Entries are sorted newest first: entries at 10:00, 10:05 and 10:10 appear as
                // 10:10, 10:05, 10:00.
                Logs = new ObservableCollection<LogDetail>(result.OrderByDescending(x => x.Time));
                // Because the list is newest first, this selects the most recent FATAL or ERROR
                // entry, or null if there is none.
                SelectedLog = Logs.FirstOrDefault(model => model.Level == "FATAL" || model.Level == "ERROR");
            }, true);
        }
    }
}
