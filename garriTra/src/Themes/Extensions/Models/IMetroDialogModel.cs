/*
 * Defines the contract shared by dialog and flyout view models, joining the basic model with an
 * MvvmCross view model. MainDialogHostModelCreated and MainDialogHostModelClose bracket the
 * model's active time: in MetroDialogModel they set IsForegroundModel and run the initialize and
 * finalize hooks.
 */
using garriTra.Themes.Core.Controls.DialogWindows;
using MahApps.Metro.Controls.Dialogs;
using MvvmCross.ViewModels;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace garriTra.Themes.Extensions.Models
{
    /// <summary>
    /// View lifecycle hooks forwarded from the window. Setting args.Cancel in OnViewClosing stops
    /// the close. CancellationTokenSource lets work be cancelled on closing.
    /// </summary>
    public interface IMetroDialogModel : IMetroBasicModel, IMvxViewModel
    {
        CancellationTokenSource CancellationTokenSource { get; set; }

        IDialogCoordinator DialogCoordinator { get; }

        IDialogWindowCoordinator DialogWindowCoordinator { get; }

        /// <summary>
        /// MetroDialogModel returns its window coordinator here and passes DialogIdentity, which is
        /// the model itself, as the context for its messages and toasts.
        /// </summary>
        IDialogWindowCoordinator DialogHost { get; }

        object DialogIdentity { get; }

        bool IsForegroundModel { get; set; }

        bool IsBusy { get; set; }

        Task MainDialogHostModelCreated();

        Task MainDialogHostModelClose();

        Task TrackViewModel();

        Task UntrackViewModel();

        void OnViewInitialized(object sender, System.EventArgs args);

        void OnViewLoaded(object sender, System.EventArgs args);

        void OnViewLocationChanged(object sender, System.EventArgs args);

        void OnViewUnloaded(object sender, System.EventArgs args);

        void OnViewClosing(object sender, CancelEventArgs args);

        void OnViewClosed(object sender, System.EventArgs args);
    }
}
