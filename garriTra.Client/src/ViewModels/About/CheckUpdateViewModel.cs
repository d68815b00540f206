/*
 * Runs the About window's update check through the CheckUpdateStatus values Checking, UpToDate or
 * Download, Downloading and Install. Initialization fetches the latest package from the client and
 * compares its version with the running product version. Downloading saves the installer in the
 * temp folder and reuses a file already there. Installing checks the file's MD5 against the
 * package, asks the user to confirm, then launches it. An MD5 mismatch returns the status to
 * Download, and both a mismatch and an install failure delete the file so it is fetched again.
 */
using ByteSizeLib;
using garriTra.Client.Helpers;
using garriTra.Client.Properties;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Core;
using garriTra.Helpers.EncryptHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Models.Plugin;
using garriTra.Models.Session;
using Prism.Commands;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Telerik.Windows.Controls;

namespace garriTra.Client.ViewModels.About
{
    public class CheckUpdateViewModel : MetroFlyoutModel
    {
        private readonly IClient _client;

        private CheckUpdateStatus _checkUpdateStatus;
        public CheckUpdateStatus CheckUpdateStatus
        {
            get => _checkUpdateStatus;
            set => SetProperty(ref _checkUpdateStatus, value);
        }

        private string _downloadingProgressString;
        private double _downloadProgress;
        private DelegateCommand _downloadUpdateCommand;
        private DelegateCommand _installUpdateCommand;
        private bool _canExecuteSkipUpdate;

        private DelegateCommand _skipThisVersionCommand;
        /// <summary>
        /// Set only by ShowDownloadAsync, so installing relies on a download step having run first.
        /// </summary>
        private string _installFilePath;
        private IUpdate _updateModel;
        public IUpdate UpdateModel
        {
            get => _updateModel;
            set
            {
                // SetProperty returns false for an unchanged value, so the header is recomputed
                // only when a different package is assigned.
                if (!SetProperty(ref _updateModel, value))
                {
                    return;
                }
                Header = UpdateModel.HasNewVersion(ProductInfos.Version) ? Resources.AboutWindow_NewVersionFound : Resources.AboutWindow_UpToDateAlready;
            }
        }

        public double DownloadProgress
        {
            get => _downloadProgress;
            set => SetProperty(ref _downloadProgress, value);
        }

        public string DownloadingProgressString
        {
            get => _downloadingProgressString;
            set => SetProperty(ref _downloadingProgressString, value);
        }

        public CheckUpdateViewModel(IMetroDialogModel viewModel, IClient client) : base(viewModel)
        {
            _client = client;
            Header = Resources.AboutWindow_CheckForUpdates;
            ViewType = typeof(CheckUpdateView);
        }

        /// <summary>
        /// Each command is created on first access and then cached.
        /// </summary>
        public DelegateCommand DownloadUpdateCommand => _downloadUpdateCommand ?? (_downloadUpdateCommand = new DelegateCommand(DownloadUpdate));
        public DelegateCommand InstallUpdateCommand => _installUpdateCommand ?? (_installUpdateCommand = new DelegateCommand(InstallUpdate));
        public DelegateCommand SkipThisVersionCommand => _skipThisVersionCommand ?? (_skipThisVersionCommand = new DelegateCommand(SkipThisVersion, CanExecuteSkipThisVersion));

        public override async Task InitializeViewModelAsync()
        {
            CheckUpdateStatus = CheckUpdateStatus.Checking;
            UpdateModel = await _client.GetLatestPackage(CancellationTokenSource.Token);
            bool hasNewVersion = UpdateModel.HasNewVersion(ProductInfos.Version);
            CheckUpdateStatus = hasNewVersion ? CheckUpdateStatus.Download : CheckUpdateStatus.UpToDate;
            if (hasNewVersion)
            {
                // A version already recorded as skipped keeps skipping disabled. The flag is a
                // plain field, so RaiseCanExecuteChanged is needed to make bound controls query
                // CanExecuteSkipThisVersion again.
                _canExecuteSkipUpdate = !ClientVersionHelper.GetIsSkippedVersion(UpdateModel.Version);
                SkipThisVersionCommand.RaiseCanExecuteChanged();
            }
        }

        private async void InstallUpdate()
        {
            // The helper gets the failure text and a default token, so this step is not tied to
            // the flyout's cancellation token.
            await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel,
                InstallAsync, "fail to install update", default(CancellationToken));
        }

        private async void DownloadUpdate()
        {
            if (UpdateModel != null)
            {
                CancellationToken cancellationToken = CancellationTokenSource.Token;
                await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel,
                    () => ShowDownloadAsync(cancellationToken), "fail to download update", cancellationToken);
            }
        }

        private void SkipThisVersion()
        {
            // The recorded version makes later checks disable skipping for it. The cast assumes
            // the owner is an AboutViewModel.
            ClientVersionHelper.SetSkippedVersion(UpdateModel.Version);
            ((AboutViewModel)ThisViewModel).RootWindow?.Close();
        }

        private bool CanExecuteSkipThisVersion()
        {
            return _canExecuteSkipUpdate;
        }


        private async Task ShowDownloadAsync(CancellationToken cancellationToken)
        {
            CheckUpdateStatus = CheckUpdateStatus.Downloading;
            DownloadingProgressString = "";
            // The name embeds the package version, so an installer already downloaded for that
            // version is reused without fetching it again. Its contents are checked later, in
            // InitializeInstallerAsync.
            _installFilePath = Path.Combine(ProductPaths.TempFolder, $"lorneRix Tools-{UpdateModel.Version}.exe");
            if (!File.Exists(_installFilePath))
            {
                await _client.DownloadFile(UpdateModel.DownloadUrl, _installFilePath,
                    (current, total, progressPercentage) =>
                    {
                        DownloadProgress = progressPercentage;
                        ByteSize currentByteSize = ByteSize.FromBytes(current);
                        ByteSize totalByteSize = ByteSize.FromBytes(total);
                        string downloadingProgressString = string.Format(" {0}/{1}", currentByteSize, totalByteSize);
                        DownloadingProgressString = downloadingProgressString;
                    }, cancellationToken);
            }
            // Reached only after the download finished or was skipped. An exception from
            // DownloadFile leaves the status at Downloading.
            CheckUpdateStatus = CheckUpdateStatus.Install;
        }

        private async Task InstallAsync()
        {
            try
            {
                await InitializeInstallerAsync(_installFilePath);
            }
            catch (Exception)
            {
                // Deleting the file on any failure stops a bad installer from being reused. The
                // rethrow lets the dialog helper see the error.
                FileHelper.DeleteFile(_installFilePath);
                throw;
            }
        }

        private async Task InitializeInstallerAsync(string exeFilePath)
        {
            // A missing file or a wrong MD5 deletes the file, because ShowDownloadAsync would
            // otherwise reuse it, and sends the user back to Download without raising an error.
            if (!File.Exists(exeFilePath)
                || Md5Helper.Md5File(exeFilePath) != UpdateModel.Md5)
            {
                CheckUpdateStatus = CheckUpdateStatus.Download;
                FileHelper.DeleteFile(exeFilePath);
                return;
            }

            WindowClosedEventArgs result = await DialogCoordinator.ShowConfirmAsync(ThisViewModel
                , Resources.AboutWindow_InstallUpdateTitle
                , Resources.AboutWindow_InstallUpdateMessage, null);
            // DialogResult is a nullable bool, so a dismissed dialog counts as a refusal.
            if (result.DialogResult == true)
            {
                string cmd1 = $@"taskkill /f /im powerpnt.exe";
                string cmd2 = $@"""{exeFilePath}"" /i // /qb!";
                string cmd3 = $@"start """" ""{ProductPaths.IntroductionFilePath}""";
                // cmd /c runs the commands joined by & one after another, whether or not each
                // succeeds. PowerPoint is force-closed, the installer runs with the arguments
                // shown, and then the introduction file opens in its default program.
                string arg = $@"/c {string.Join(" & ", cmd1, cmd2, cmd3)}";
                Process.Start(
                    new ProcessStartInfo("cmd.exe", arg)
                    {
                        WindowStyle = ProcessWindowStyle.Hidden,
                        CreateNoWindow = true
                    });
            }
        }
    }
}
