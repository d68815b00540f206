/*
 * View model for the log settings page. It reads the current log file line by line, parses each
 * line as JSON into LogDetailModel and shows the entries in Logs, selecting the last Error entry.
 * Its commands reload the list, clear the logs after confirmation, open the log file or folder,
 * and copy entries to the clipboard. The file path is only set in InitializeViewModel. Before that
 * call, loading shows nothing and clearing returns at once.
 */
using garriTra.Helpers.FileSystemHelper;
using garriTra.Models;
using garriTra.Models.Helpers;
using garriTra.Theme.Extensions.Extensions;
using garriTra.Theme.Extensions.Helpers;
using MvvmCross.Commands;
using MvvmCross.Logging;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using MahApps.Metro.Controls.Dialogs;
using System.Windows;
using System;
using System.IO;
using System.Collections.Generic;
using garriTra.Core;
using garriTra.Properties;
using System.Linq;

namespace garriTra.ViewModels.Settings
{
    public class LogSettingViewModel : SettingViewModel
    {
        private readonly IMvxLog logger;
        private IMvxCommand clearCommand;
        private IMvxCommand<LogDetailModel> copyDetailCommand;
        private IMvxCommand copyAllCommand;
        /// <summary>
        /// Null until InitializeViewModel copies ProductPaths.LogFileName; every file operation
        /// here depends on it.
        /// </summary>
        private string logFileName;
        private ObservableCollection<LogDetailModel> logs;
        private IMvxCommand refreshCommand;
        private LogDetailModel selectedLog;
        private IMvxCommand showFolderCommand;

        public LogSettingViewModel(IMvxLog logger)
        {
            this.Header = Resources.Settings_Log;
            this.logger = logger;
            this.logs = new ObservableCollection<LogDetailModel>();
        }

        public ObservableCollection<LogDetailModel> Logs
        {
            get { return this.logs; }
            set { this.SetProperty(ref this.logs, value); }
        }

        public LogDetailModel SelectedLog
        {
            get { return this.selectedLog; }
            set { this.SetProperty(ref this.selectedLog, value); }
        }

        /// <summary>
        /// 刷新日志
        /// </summary>
        public IMvxCommand RefreshLogsCommand => this.refreshCommand ?? (this.refreshCommand = new MvxCommand(() => { ShowLogs(); }));

        /// <summary>
        /// Wrapped as an async command so the confirmation dialog and toast can be awaited.
        /// </summary>
        public IMvxCommand ClearLogsCommand => this.clearCommand ?? (this.clearCommand = new MvxAsyncCommand(this.ClearCommandTask));


        /// <summary>
        /// 打开日志文件或日志文件夹命令
        /// </summary>
        public IMvxCommand ShowLogsFolderCommand => this.showFolderCommand ?? (this.showFolderCommand = new MvxCommand(() =>
        {
            // When the log file is not there (or the path is still null), the logs folder is
            // opened instead.
            if (File.Exists(this.logFileName))
            {
                WindowsExplorerHelper.OpenFilePath(this.logFileName);
            }
            else
            {
                WindowsExplorerHelper.OpenFolderPath(ProductPaths.LogsFolder);
            }
        }));

        /// <summary>
        /// 复制所有错误日志命令
        /// </summary>
        public IMvxCommand CopyLogsCommand => this.copyAllCommand ?? (this.copyAllCommand = new MvxCommand(() =>
        {
            if (this.logs.Count == 0)
                return;
            // Only entries at Error level or above are copied, each as its ToString text, one per
            // line with CRLF separators.
            Clipboard.SetText(string.Join("\r\n", this.logs.Where((detail) => detail.Level >= NLog.LogLevel.Error)));
        }));

        public IMvxCommand<LogDetailModel> CopyLogDetailCommand => this.copyDetailCommand ?? (this.copyDetailCommand = new MvxCommand<LogDetailModel>((e) =>
        {
            // Copies the single entry passed as the command parameter, using its ToString text.
            Clipboard.SetText(e.ToString());
        }));

        /// <summary>
        /// 初始化
        /// </summary>
        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            // Must run before ShowLogs; with a null path File.Exists is false and the list would
            // stay empty.
            this.logFileName = ProductPaths.LogFileName;
            this.ShowLogs();
        }

        /// <summary>
        /// 显示日志文件
        /// </summary>
        private async void ShowLogs()
        {
            // The whole load runs through Try with a failure message, so this async void method is
            // not left with unobserved exceptions in its own body.
            await this.Try(async () =>
            {
                if(File.Exists(this.logFileName))
                {
                    // Parsing fully into a separate list means Logs is only cleared once the file
                    // has been read, so a read failure keeps the old entries.
                    var logs = new List<LogDetailModel>();
                    logs.AddRange(
                        File.ReadAllLines(this.logFileName).Select((e) => this.ConvertToLogModel(e))
                            .Where((detail) => detail != null));
                    this.Logs.Clear();
                    foreach (var detail in logs)
                    {
                        this.Logs.Add(detail);
                    }
                    // Picks the last entry whose level is exactly Error (Fatal does not match);
                    // null when there is none.
                    this.SelectedLog = this.logs.LastOrDefault((model) => model.Level == NLog.LogLevel.Error);
                    await Task.CompletedTask;
                }
            }, "fail to show logs");
        }

        /// <summary>
        /// 清除日志
        /// </summary>
        private async Task ClearCommandTask()
        {
            var result = await this.ShowMessageAsyncEx(garriTra.Theme.Extensions.Properties.Resources.lorneRix, Resources.DiagnosisSetting_ClearLogs_Ask,
                MessageDialogStyle.Affirmative);

            // Any other dialog result leaves the logs untouched.
            if (result == MessageDialogResult.Affirmative)
            {
                this.ClearLogs();
                await this.ShowToastAsyncEx(Resources.DiagnosisSetting_ClearLogs_Completed, 3000);
                // Reloads from the now emptied current file, so the list ends up with no entries.
                this.ShowLogs();
            }
        }

        /// <summary>
        /// 清除日志
        /// </summary>
        private void ClearLogs()
        {
            if (string.IsNullOrEmpty(this.logFileName))
                return;
            try
            {
                foreach (string filename in Directory.GetFiles(ProductPaths.LogsFolder))
                {
                    // The current log file is kept and emptied. Every other file in the logs
                    // folder is deleted, matched by exact string comparison with the path GetFiles
                    // returns.
                    if (filename == this.logFileName)
                        File.WriteAllText(this.logFileName, string.Empty);
                    else
                        File.Delete(filename);
                }
                //清除旧日志归档
                DirectoryHelper.DeleteAllInDirectory(
                    ProductPaths.LogArchivesFolder);
            }
            catch (Exception ex)
            {
                // An exception stops the loop where it happened, so the remaining files and the
                // archives stay. It is only logged, not shown to the user.
                this.logger.Error(ex, "fail to cleanup logs");
            }
        }

        private LogDetailModel ConvertToLogModel(string str)
        {
            try
            {
                // Each line is expected to hold one serialized entry. Any exception here turns the
                // line into null instead of failing the load.
                return JsonHelper.DeserializeObject<LogDetailModel>(str);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
