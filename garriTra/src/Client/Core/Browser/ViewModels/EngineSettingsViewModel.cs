/*
 * Backs a network settings page where the user picks a browser engine kind, checks whether that
 * engine is valid, and fetches its files. Setting Kind runs ValidateEngineCommand, which sets
 * IsEngineValid, which in turn refreshes whether the bootstrapper and package download commands
 * can run. InitializeViewModel loads the stored kind from the manager, and FinalizeViewModel
 * writes it back only when the last validation passed. Both download commands go through one
 * helper that shows a cancelable progress dialog and shares the model's CancellationTokenSource
 * with the dialog's cancel button.
 */
using ByteSizeLib;
using garriTra.Client.Core.Browser.Engines;
using garriTra.Core;
using garriTra.Models.Client;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Themes.Extensions.Models;
using MvvmCross.Commands;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace garriTra.Client.Core.Browser.ViewModels
{
    [MetroSettings(200, "Settings_Network")]
    public class EngineSettingsViewModel : MetroSettingsModel
    {
        private readonly BrowserManager manager;
        private IMvxCommand downloadBootstrapperCommand;
        private IMvxCommand downloadOfflineCommand;
        private IMvxCommand downloadPackageCommand;
        private bool isBootstrapperEnabled;
        private bool isEngineValid;
        private EngineKind kind;
        private IMvxCommand validateEngineCommand;
        private readonly EngineKind[] engineKinds;

        public EngineSettingsViewModel(IBrowserManager browserManager)
            : base(true, false)
        {
            // The cast throws InvalidCastException unless the injected manager is a
            // BrowserManager.
            manager = (BrowserManager)browserManager;
            // The list of kinds is captured once, so engines added to the manager later do not
            // appear.
            engineKinds = manager.GetEngines().Select(engine => engine.Kind).ToArray();
        }

        public EngineKind[] EngineKinds => engineKinds;

        public EngineKind Kind
        {
            get { return kind; }
            set
            {
                // SetProperty returns false when the value is unchanged, so assigning the same
                // kind neither revalidates nor touches IsBootstrapperEnabled.
                if (!SetProperty(ref kind, value))
                {
                    return;
                }

                // Execute starts the async validation without awaiting it, so IsEngineValid
                // updates after this setter returns.
                ValidateEngineCommand.Execute();
                IsBootstrapperEnabled = Engine.IsBootstrapperEnabled;
            }
        }

        public bool IsBootstrapperEnabled
        {
            get { return isBootstrapperEnabled; }
            set { SetProperty(ref isBootstrapperEnabled, value); }
        }

        public Type PackageMirrorType => typeof(PackageMirrorKind);

        /// <summary>
        /// The engine is looked up again on every access; Single throws if no engine, or more than
        /// one, has the current Kind.
        /// </summary>
        private BrowserEngine Engine => manager.GetEngines().Single(e => Kind == e.Kind);

        public bool IsEngineValid
        {
            get { return isEngineValid; }
            set
            {
                if (!SetProperty(ref isEngineValid, value))
                {
                    return;
                }

                // The offline command is not refreshed here because it only opens a web page.
                DownloadBootstrapperCommand.RaiseCanExecuteChanged();
                DownloadPackageCommand.RaiseCanExecuteChanged();
            }
        }

        public IMvxCommand ValidateEngineCommand
        {
            get
            {
                // The command is created on first access and cached, so every caller shares one
                // instance.
                return validateEngineCommand ?? (validateEngineCommand = new MvxAsyncCommand(async () =>
                {
                    IsEngineValid = await Engine.Validate();
                }));
            }
        }

        public IMvxCommand DownloadBootstrapperCommand
        {
            get
            {
                return downloadBootstrapperCommand ?? (downloadBootstrapperCommand = new MvxAsyncCommand(async () =>
                {
                    await DownloadProgressWithDialogAsync((progressChanged, cancellationToken) => Engine.DownloadBootstrapper(progressChanged, cancellationToken));
                }));
            }
        }

        public IMvxCommand DownloadPackageCommand
        {
            get
            {
                // The mirror to download from arrives as the command parameter.
                return downloadPackageCommand ?? (downloadPackageCommand = new MvxAsyncCommand<PackageMirrorKind>(async (packageMirrorKind) =>
                {
                    await DownloadProgressWithDialogAsync((progressChanged, cancellationToken) => Engine.DownloadPackage(packageMirrorKind, progressChanged, cancellationToken));
                }));
            }
        }

        public IMvxCommand DownloadOfflineCommand
        {
            get
            {
                return downloadOfflineCommand ?? (downloadOfflineCommand = new MvxAsyncCommand(async () =>
                {
                    // The offline package is fetched from the product's download page in the web
                    // browser.
                    await MetroViewModelHelper.OpenUrl(ProductInfos.ProductUrlOffline);
                }));
            }
        }

        public override async Task InitializeViewModel()
        {
            // If the stored kind equals the field's default, SetProperty reports no change and the
            // setter skips validation.
            Kind = await manager.GetEngineKindAsync();
            // This explicit call makes sure validation runs even in that unchanged case.
            ValidateEngineCommand.Execute();
        }

        public override async Task FinalizeViewModel()
        {
            // An engine that failed validation is not saved, so the previously stored kind stays
            // in effect.
            if (IsEngineValid)
            {
                await manager.SetEngineKindAsync(Kind);
            }
        }

        private async Task DownloadProgressWithDialogAsync(Func<Action<IDownloadManager.DownloadProgress>, CancellationToken, Task> download)
        {
            var model = this;
            // A cancelled source cannot be reset, so a fresh one replaces it and later downloads
            // share the new one.
            if (model.CancellationTokenSource.IsCancellationRequested)
            {
                model.CancellationTokenSource = new CancellationTokenSource();
            }

            var cancellationTokenSource = model.CancellationTokenSource;

            await this.Try(async controller =>
            {
                controller.SetTitle("");
                controller.SetCancelable(true);
                controller.SetIndeterminate(true);
                controller.SetProgress(0);

                EventHandler cancelRequestedHandler = (sender, e) =>
                {
                    cancellationTokenSource.Cancel();
                };
                // Pressing cancel in the dialog cancels the token passed to the download.
                controller.Canceled += cancelRequestedHandler;

                try
                {
                // Task.Run keeps the download off the calling thread, so the progress callback may
                // run on another thread.
                await Task.Run(() => download(args =>
                {
                    controller.SetMessage($"正在下载 {Engine.Kind} {ByteSize.FromBytes(args.BytesReceived)}/{ByteSize.FromBytes(args.TotalBytesToReceive)}");
                    // Progress is a fraction of the whole; for example, 5 MB received of 20 MB
                    // sets 0.25.
                    controller.SetProgress((double)args.BytesReceived / args.TotalBytesToReceive);
                }, cancellationTokenSource.Token), cancellationTokenSource.Token);
                }
                catch (OperationCanceledException) when (cancellationTokenSource.IsCancellationRequested)
                {
                }

                // Validation reruns whether the download finished or was cancelled, so
                // IsEngineValid reflects the files now on disk.
                ValidateEngineCommand.Execute();

                if (!cancellationTokenSource.IsCancellationRequested)
                {
                    // The engine is only initialized after a download that was not cancelled.
                    await Engine.Initialize();
                }
            }, nameof(DownloadProgressWithDialogAsync));
        }
    }
}
