/*
 * Drives an update-check dialog. It reuses or fetches the latest package, compares it with the
 * running version, then downloads, verifies and launches the installer. Initialization sets
 * CheckUpdateStatus from Checking to either Download or UpToDate. The download command fills a
 * temp file, reports progress and then runs the install command. Install checks the file's MD5
 * before starting it; a failed check or a declined prompt returns the status to Download. The
 * state shared between these steps is UpdateModel and the installer path kept in _exeFilePath.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Flurl;
using garriTra.Client.Helpers;
using garriTra.Core;
using garriTra.Helpers.EncryptHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Models.Session;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using MahApps.Metro.Controls.Dialogs;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace garriTra.Client.ViewModels
{
    public class CheckUpdateViewModel : MetroDialogModel
    {
        private readonly IClient _client;

        public CheckUpdateViewModel(IClient client)
        {
            _client = client;
            // The dialog title is fixed at construction; the body is driven entirely by the bound
            // properties below.
            Header = Client.Properties.Resources.AboutWindow_CheckForUpdates;
        }

        #region Properties
        private CheckUpdateStatus _checkUpdateStatus;

        public CheckUpdateStatus CheckUpdateStatus
        {
            get => _checkUpdateStatus;
            set => SetProperty(ref _checkUpdateStatus, value);
        }

        private IUpdate _updateModel;

        public IUpdate UpdateModel
        {
            get => _updateModel;
            set => SetProperty(ref _updateModel, value);
        }

        private double _downloadProgress;

        public double DownloadProgress
        {
            get => _downloadProgress;
            set => SetProperty(ref _downloadProgress, value);
        }

        private string _downloadingProgressString;

        public string DownloadingProgressString
        {
            get => _downloadingProgressString;
            set => SetProperty(ref _downloadingProgressString, value);
        }

        private IMvxCommand _downloadUpdateCommand;

        /// <summary>
        /// Commands are created lazily on first access and then cached, so bindings and
        /// RaiseCanExecuteChanged always target the same instance.
        /// </summary>
        public IMvxCommand DownloadUpdateCommand => _downloadUpdateCommand ??
                                                    (_downloadUpdateCommand = new MvxAsyncCommand(DownloadUpdateMethod));

        private IMvxCommand _installUpdateCommand;

        public IMvxCommand InstallUpdateCommand =>
            _installUpdateCommand ?? (_installUpdateCommand = new MvxAsyncCommand(InstallUpdateMethod));

        private IMvxCommand _skipThisVersionCommand;

        public IMvxCommand SkipThisVersionCommand => _skipThisVersionCommand ??
                                                     (_skipThisVersionCommand =
                                                         new MvxCommand(SkipThisVersionMethod,
                                                             SkipThisVersionCanMethod));

        /// <summary>
        /// A plain field with no change notification, so its can-execute state only refreshes when
        /// RaiseCanExecuteChanged is called explicitly.
        /// </summary>
        private bool _skipThisVersionCanExecute;

        /// <summary>
        /// Set by DownloadFile and read later by InstallUpdate, so downloading has to run before
        /// installing.
        /// </summary>
        private string _exeFilePath;

        #endregion

        #region Methods

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            CheckUpdateStatus = CheckUpdateStatus.Checking;
            if (_client.Update != null)
            {
                UpdateModel = _client.Update;
            }
            else
            {
                UpdateModel = await _client.GetLatestPackage();
                // Caching the package on the client lets later openings of this dialog skip the
                // network call.
                _client.Update = _updateModel;
            }

            var needUpdate = UpdateModel.HasNewVersion(ProductInfos.Version);
            CheckUpdateStatus = needUpdate ? CheckUpdateStatus.Download : CheckUpdateStatus.UpToDate;
            if (needUpdate)
            {
                // Skipping is offered only when this version has not already been marked as
                // skipped.
                _skipThisVersionCanExecute =
                    !ClientVersionHelper.GetIsSkippedVersion(UpdateModel.Version);
                SkipThisVersionCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// 清除对象缓存
        /// </summary>
        /// <returns></returns>
        public override async Task FinalizeViewModel()
        {
            // Drops the package reference when the dialog closes; the copy cached on the client is
            // left in place.
            UpdateModel = null;
            await base.FinalizeViewModel();
        }

        /// <summary>
        /// 跳过此版本
        /// </summary>
        private void SkipThisVersionMethod()
        {
            ClientVersionHelper.SetSkippedVersion(UpdateModel.Version);
            // Marking the version skipped also closes the dialog immediately.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this);
        }

        private bool SkipThisVersionCanMethod()
        {
            return _skipThisVersionCanExecute;
        }

        /// <summary>
        /// 下载更新
        /// </summary>
        /// <returns></returns>
        private async Task DownloadUpdateMethod()
        {
            if (UpdateModel == null)
                return;
            // Download and install are chained, so a single click on the download command leads
            // straight to the install prompt.
            await this.Try(DownloadFile, "fail to download update");
            InstallUpdateCommand.Execute();
        }

        /// <summary>
        /// 开始下载文件，并报告进度
        /// </summary>
        /// <returns></returns>
        private async Task DownloadFile()
        {
            CheckUpdateStatus = CheckUpdateStatus.Downloading;
            DownloadingProgressString = string.Format(Client.Properties.Resources.AboutWindow_DownloadingUpdates, 0);
            // The file name includes the version, so each release gets its own file in the temp
            // folder.
            _exeFilePath = Path.Combine(ProductPaths.GetTempFolder(), $"lorneRix Tools-{UpdateModel.Version}.exe");
            // An existing file is reused without downloading again; its integrity is checked later
            // against the MD5 in ProcessExeFile.
            if (!File.Exists(_exeFilePath))
               await _client.DownloadFile(UpdateModel.DownloadUrl, _exeFilePath,
                    (received, total, percent) => ReportDownloadingProgress(received, total, percent));
            CheckUpdateStatus = CheckUpdateStatus.Install;
            // Resets the bar so the Install state does not show a leftover percentage.
            DownloadProgress = 0;
        }

        private async Task InstallUpdateMethod()
        {
            await this.Try(InstallUpdate, "fail to install update");
        }

        private async Task InstallUpdate()
        {
            try
            {
                await ProcessExeFile(_exeFilePath);
            }
            catch (Exception)
            {
                // Deleting the file on any failure forces a fresh download next time, because
                // DownloadFile reuses any file that already exists.
                FileHelper.TryDeleteFile(_exeFilePath);
                throw;
            }
        }

        private async Task ProcessExeFile(string exeFilePath)
        {
            if (UpdateModel == null)
                return;
            // The installer runs only if the file exists and its MD5 matches the package's value.
            // Otherwise the file is deleted and the user can download again.
            if (File.Exists(exeFilePath) &&
                Md5Helper.FromFile(exeFilePath) == UpdateModel.Md5)
            {
                var result = await this.ShowMessageAsyncEx(Client.Properties.Resources.AboutWindow_InstallUpdateTitle,
                    Client.Properties.Resources.AboutWindow_InstallUpdateMessage,
                    MessageDialogStyle.AffirmativeAndNegative,
                    new MetroDialogSettings {CancellationToken = CancellationTokenSource.Token});
                if (result == MessageDialogResult.Affirmative)
                    Process.Start(exeFilePath);
                else
                    CheckUpdateStatus = CheckUpdateStatus.Download;
            }
            else
            {
                CheckUpdateStatus = CheckUpdateStatus.Download;
                FileHelper.TryDeleteFile(exeFilePath);
            }
        }

        private void ReportDownloadingProgress(long downloadedBytesSize, long totalBytesSize, double downloadPercent)
        {
            DownloadProgress = downloadPercent;
            // Integer division gives a whole-number percent. For example, 5,000,000 bytes received
            // of a 20,000,000-byte total gives 20,000,000 / 100 = 200,000 and 5,000,000 / 200,000
            // = 25.
            var downloadedSize = downloadedBytesSize / (totalBytesSize / 100);
            DownloadingProgressString = string.Format(Client.Properties.Resources.AboutWindow_DownloadingUpdates,
                downloadedSize);
        }

        #endregion
    }
}
