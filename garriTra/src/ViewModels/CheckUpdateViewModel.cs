/*
 * Drives an update flyout that compares a fetched update description with the running product
 * version, downloads the installer to a temp folder, checks it against the published MD5, and
 * launches it. The flow runs through CheckUpdateStatus: download sets Downloading, then Install,
 * and install falls back to Download when the file is missing or its hash differs. UpdateModel
 * must be set before InitializeViewModel runs, and InitializeViewModel must run before a download,
 * because it creates the cancellation source whose token the download reads. The temp file path is
 * the state shared between the download and install steps.
 */
namespace garriTra.ViewModels
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using GalaSoft.MvvmLight.Command;
    using garriTra.Client;
    using garriTra.Controls.Helpers.DialogCoordinatorHelper;
    using garriTra.Core;
    using garriTra.Helpers;
    using garriTra.Helpers.EncryptHelper;
    using garriTra.Helpers.FileSystemHelper;
    using garriTra.Helpers.SettingsHelper;
    using garriTra.Models.Plugin;
    using garriTra.Models.Updates;
    using garriTra.Properties;
    using garriTra.Views;
    using MahApps.Metro.Controls.Dialogs;

    /// <summary>
    /// Class CheckUpdateViewModel.
    /// </summary>
    public class CheckUpdateViewModel
        : garriTra.Controls.Models.MetroFuncFlyoutModel
    {
        /// <summary>
        /// Created again on every InitializeViewModel, then cancelled and disposed in
        /// FinalizeViewModel, so each opening of the flyout gets its own token.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        private CheckUpdateStatus _checkUpdateStatus;

        private string _downloadingProgressString;

        private double _downloadProgress;

        private RelayCommand _downloadUpdateCommand;

        private RelayCommand _installUpdateCommand;

        private bool _isSkipVersionVisible = false;

        private RelayCommand _skipThisVersionCommand;

        /// <summary>
        /// Set only by the download step and read by the install step, so install has a path only
        /// after a download attempt has run.
        /// </summary>
        private string _tempFilePath;

        private ClientUpdateModel _updateModel = default(ClientUpdateModel);

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckUpdateViewModel"/> class.
        /// </summary>
        public CheckUpdateViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, garriTra.Controls.Models.IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
            this.Header = Resources.AboutWindow_CheckForUpdates;
            // The header set here is replaced once UpdateModel is assigned a different value.
            this.ViewType = typeof(CheckUpdateView);
        }

        /// <summary>
        /// Gets or sets the check update status.
        /// </summary>
        /// <value>The check update status.</value>
        public CheckUpdateStatus CheckUpdateStatus
        {
            get { return this._checkUpdateStatus; }
            set { this.Set(() => this.CheckUpdateStatus, ref this._checkUpdateStatus, value); }
        }

        /// <summary>
        /// Gets or sets the update model.
        /// </summary>
        /// <value>The update model.</value>
        public ClientUpdateModel UpdateModel
        {
            get { return this._updateModel; }
            set
            {
                // Set returns true only when the value changed, so the header is recomputed only
                // then and not on an equal reassignment.
                if (this.Set(() => this.UpdateModel, ref this._updateModel, value))
                {
                    this.Header = this.UpdateModel.HasNewVersion(garriTra.Client.ProductInfos.Version) ? Resources.AboutWindow_NewVersionFound : Resources.AboutWindow_UpToDateAlready;
                }
            }
        }

        /// <summary>
        /// Gets or sets the download progress.
        /// </summary>
        /// <value>The download progress.</value>
        public double DownloadProgress
        {
            get { return this._downloadProgress; }
            set { this.Set(() => this.DownloadProgress, ref this._downloadProgress, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the skip version option is visible.
        /// </summary>
        /// <value><c>true</c> if the skip version option is visible; otherwise, <c>false</c>.</value>
        public bool IsSkipVersionVisible
        {
            get { return this._isSkipVersionVisible; }
            set { this.Set(() => this.IsSkipVersionVisible, ref this._isSkipVersionVisible, value); }
        }

        /// <summary>
        /// Gets or sets the downloading progress.
        /// </summary>
        /// <value>The downloading progress.</value>
        public string DownloadingProgressString
        {
            get { return this._downloadingProgressString; }
            set { this.Set(() => this.DownloadingProgressString, ref this._downloadingProgressString, value); }
        }

        /// <summary>
        /// Gets the download update command.
        /// </summary>
        /// <value>The download update command.</value>
        public RelayCommand DownloadUpdateCommand
        {
            // Each command is built on first access and then cached, so bindings keep getting the
            // same instance.
            get { return this._downloadUpdateCommand ?? (this._downloadUpdateCommand = new RelayCommand(this.ExecuteDownloadUpdateCommand)); }
        }

        /// <summary>
        /// Gets the install update command.
        /// </summary>
        /// <value>The install update command.</value>
        public RelayCommand InstallUpdateCommand
        {
            get { return this._installUpdateCommand ?? (this._installUpdateCommand = new RelayCommand(this.ExecuteInstallUpdateCommand)); }
        }

        /// <summary>
        /// Gets the skip this version command.
        /// </summary>
        /// <value>The skip this version command.</value>
        public RelayCommand SkipThisVersionCommand
        {
            get { return this._skipThisVersionCommand ?? (this._skipThisVersionCommand = new RelayCommand(this.ExecuteSkipThisVersionCommand)); }
        }

        /// <summary>
        /// The skip option is shown only for a newer version that the user has not already skipped;
        /// if no newer version exists, it keeps its default of hidden.
        /// </summary>
        public override void InitializeViewModel()
        {
            if (this.UpdateModel.HasNewVersion(garriTra.Client.ProductInfos.Version))
            {
                this.IsSkipVersionVisible = !garriTra.Helpers.VersionHelper.IsSkippedVersion(this.UpdateModel.Version);
            }

            this._cancellationTokenSource = new CancellationTokenSource();
        }

        public override void FinalizeViewModel()
        {
            // Cancellation and disposal happen only while the flyout is open; otherwise the
            // current source is left as it is.
            if (!this.IsOpen)
            {
                return;
            }
            this._cancellationTokenSource?.Cancel();
            this._cancellationTokenSource?.Dispose();
        }

        /// <summary>
        /// Executes the install update command.
        /// </summary>
        private async void ExecuteInstallUpdateCommand()
        {
            // The install work runs as a delegate inside the dialog helper, together with the
            // failure text.
            await this.DialogCoordinator.ShowSimpleMessageAsync(this.ThisViewModel, async () =>
            {
                try
                {
                    await this.InstallExe(this._tempFilePath);
                }
                catch (Exception)
                {
                    // A failed install deletes the downloaded file, so the next attempt downloads
                    // it again, and then rethrows so the helper still sees the error.
                    FileHelper.DeleteFile(this._tempFilePath);
                    throw;
                }
            }, "fail to install update");
        }

        private async System.Threading.Tasks.Task InstallExe(string exeFilePath)
        {
            // A missing file or a hash mismatch sends the user back to the download state and does
            // not start anything.
            if (!System.IO.File.Exists(exeFilePath) || Md5Helper.Md5File(exeFilePath) != this.UpdateModel.Md5)
            {
                this.CheckUpdateStatus = CheckUpdateStatus.Download;
                return;
            }

            var confirm = await this.DialogCoordinator.ShowSimpleMessageAsync(this.ThisViewModel, Resources.AboutWindow_InstallUpdateTitle, Resources.AboutWindow_InstallUpdateMessage, MessageDialogStyle.AffirmativeAndNegative);
            // Any answer other than Affirmative, including a dismissed dialog, stops the install.
            if (confirm != MessageDialogResult.Affirmative)
            {
                return;
            }

            var killPowerpointExe = "taskkill /f /im powerpnt.exe";
            var runInstall = $"\"{exeFilePath}\" /i // /qb!";
            var openIntroduction = $"start \"\" \"{garriTra.Core.ProductPaths.IntroductionFilePath}\"";
            // In cmd, commands joined by & run in sequence whether or not the one before
            // succeeded: first PowerPoint is force-closed, then the downloaded file runs with the
            // given switches, then the introduction file is opened.
            var str = $"/c {killPowerpointExe} & {runInstall} & {openIntroduction}";
            Process.Start(new ProcessStartInfo("cmd.exe", str)
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true,
            });
        }

        /// <summary>
        /// Executes the download update command.
        /// </summary>
        private async void ExecuteDownloadUpdateCommand()
        {
            if (this.UpdateModel == null)
            {
                return;
            }

            // The token is captured before the delegate runs, so the download is tied to the
            // source of the current flyout session.
            var token = this._cancellationTokenSource.Token;

            await this.DialogCoordinator.ShowSimpleMessageAsync(this.ThisViewModel, async () =>
                {
                    this.CheckUpdateStatus = CheckUpdateStatus.Downloading;
                    this.DownloadingProgressString = "";
                    System.Version version;
                    // The parsed version is used again in the file name, so the name follows
                    // Version.ToString; for example "2.3.1" gives "2.3.1".
                    if (!System.Version.TryParse(this.UpdateModel.Version, out version))
                    {
                        throw new InvalidDataException("unexpected update version");
                    }

                    string extension = Path.GetExtension(this.UpdateModel.DownloadUrl) ?? string.Empty;
                    // The extension from GetExtension includes its dot, which is skipped before
                    // the check: ".exe" passes, ".e-x" throws, and an empty extension or a bare
                    // "." is not checked.
                    if (extension.Length > 1 && !extension.Skip(1).All(char.IsLetterOrDigit))
                    {
                        throw new InvalidDataException("unexpected update file extension");
                    }

                    // With version 2.3.1 and a URL ending in ".exe", this gives "lorneRix
                    // Tools-2.3.1.exe" in the temp folder.
                    this._tempFilePath = Path.Combine(ProductPaths.TempFolder, $"lorneRix Tools-{version}{extension}");

                    // A leftover file whose hash does not match the published MD5 is deleted, so
                    // it is downloaded again and not reused.
                    if (File.Exists(this._tempFilePath) && Md5Helper.Md5File(this._tempFilePath) != this.UpdateModel.Md5)
                    {
                        FileHelper.DeleteFile(this._tempFilePath);
                    }

                    // A file already present with a matching hash skips the download and goes
                    // straight to the install state.
                    if (!File.Exists(this._tempFilePath))
                    {
                        await this.Client.DownloadFile(this.UpdateModel.DownloadUrl, this._tempFilePath, (readSize, totalSize, progress) =>
                        {
                            // The callback updates both the numeric progress and the "read/total"
                            // size text on each report.
                            this.DownloadProgress = progress;
                            var display = $" {FileHelper.GetSizeSuffix(readSize, 1)}/{FileHelper.GetSizeSuffix(totalSize, 1)}";
                            this.DownloadingProgressString = display;
                        }, token);
                    }
                    // Install is reached only after the download finished or a matching file was
                    // already present; the hash is checked again at install time.
                    this.CheckUpdateStatus = CheckUpdateStatus.Install;
                }, "fail to download update");
        }

        /// <summary>
        /// Executes the skip this version command.
        /// </summary>
        private void ExecuteSkipThisVersionCommand()
        {
            // The version string is saved under "SkipVersion"; this is the setting that hides the
            // skip option for this version on later checks.
            SettingsHelper.SaveValueSetting(Settings.Default, "SkipVersion", this.UpdateModel.Version);
            ((AboutViewModel)this.ThisViewModel).Window?.Close();
        }
    }
}
