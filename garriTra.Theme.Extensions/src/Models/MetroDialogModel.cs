/*
 * Abstract base view model for dialogs. At construction it takes two dialog coordinators from the
 * MvvmCross container and creates a cancellation source. InitializeViewModel and FinalizeViewModel
 * do nothing here, so subclasses override them to run their own setup and teardown. TrackViewModel
 * reports the dialog's id to the client tracker, and UntrackViewModel reports null. The generic
 * subclass adds Prepare for a typed parameter.
 */
using MahApps.Metro.Controls.Dialogs;
using garriTra.Models.Session;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using MvvmCross;
using MvvmCross.ViewModels;
using System.Threading;
using System.Threading.Tasks;

namespace garriTra.Theme.Extensions.Models
{
    public abstract class MetroDialogModel : MvxViewModel, IMetroDialogModel
    {
        private string _header;
        private string _icon;
        private bool _isInitialized;
        private CancellationTokenSource _cancellationTokenSource;

        private readonly IDialogCoordinator _dialog;
        private readonly IDialogWindowCoordinator _dialogWindow;

        protected MetroDialogModel()
        {
            // Resolve is used here rather than TryResolve, so both coordinators must be registered
            // before any subclass is constructed.
            _dialog = MvvmCross.Mvx.IoCProvider.Resolve<IDialogCoordinator>();
            _dialogWindow = MvvmCross.Mvx.IoCProvider.Resolve<IDialogWindowCoordinator>();
            // Each instance starts with its own source, but the public setter lets callers replace
            // it.
            CancellationTokenSource = new CancellationTokenSource();
        }

        public string Icon
        {
            get => _icon;
            set => SetProperty(ref _icon, value);
        }

        public string Header
        {
            // Only the getter trims, so "Title\r\n" reads as "Title" and null stays null, while
            // the setter stores and compares the untrimmed value.
            get => _header?.TrimEnd('\r', '\n');
            set => SetProperty(ref _header, value);
        }

        public bool IsInitialized
        {
            get => _isInitialized;
            set => _isInitialized = value;
        }

        public CancellationTokenSource CancellationTokenSource
        {
            get => _cancellationTokenSource;
            set => _cancellationTokenSource = value;
        }

        public IDialogCoordinator DialogCoordinator => _dialog;

        public IDialogWindowCoordinator DialogWindowCoordinator => _dialogWindow;

        public virtual Task InitializeViewModel()
        {
            return Task.CompletedTask;
        }

        public virtual Task FinalizeViewModel()
        {
            return Task.CompletedTask;
        }

        public virtual Task TrackViewModel()
        {
            // When no IClient is registered or its Tracker is null, tracking is skipped and the
            // task still completes.
            if(MvvmCross.Mvx.IoCProvider.TryResolve(out IClient client))
            {
                client.Tracker?.TrackPage(this.GetId());
            } 
            return Task.CompletedTask;
        }

        public Task UntrackViewModel()
        {
            if (MvvmCross.Mvx.IoCProvider.TryResolve(out IClient client))
            {
                // Passes null where TrackViewModel passes the dialog's id.
                client.Tracker?.TrackPage(null);
            }
            return Task.CompletedTask;
        }
    }

    public abstract class MetroDialogModel<TParameter> : MetroDialogModel, IMvxViewModel<TParameter>
    {
        /// <summary>
        /// Every parameterized dialog must implement this to receive its typed parameter.
        /// </summary>
        public abstract void Prepare(TParameter parameter);
    }
}
