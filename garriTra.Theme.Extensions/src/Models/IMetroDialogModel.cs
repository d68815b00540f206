/*
 * Layers view model contracts: a base of header, icon and an initialize/finalize pair; dialog
 * models add cancellation, the two dialog coordinators and page tracking; flyout models add
 * IsOpen; function models add PowerPoint's active presentation and window, and function flyouts
 * join both lines. Separate interfaces expose a parent view model, untyped or typed.
 */
using garriTra.Themes.Core.Controls.DialogWindows;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.ViewModels;
using System.Threading;
using System.Threading.Tasks;

namespace garriTra.Theme.Extensions.Models
{
    /// <summary>
    /// What every metro view model shows and does: header, icon, and its initialize/finalize pair.
    /// </summary>
    public interface IMetroBasicModel : IMvxViewModel
    {
        string Icon { get; set; }

        string Header { get; set; }

        bool IsInitialized { get; set; }

        Task InitializeViewModel();

        Task FinalizeViewModel();
    }

    public interface IMetroDialogModel : IMetroBasicModel
    {
        CancellationTokenSource CancellationTokenSource { get; set; }

        IDialogCoordinator DialogCoordinator { get; }

        IDialogWindowCoordinator DialogWindowCoordinator { get; }

        /// <summary>
        /// MetroDialogModel reports its page id to the registered client's tracker here, and
        /// UntrackViewModel reports a null page.
        /// </summary>
        Task TrackViewModel();

        Task UntrackViewModel();
    }

    public interface IMetroFlyoutModel : IMetroBasicModel
    {
        bool IsOpen { get; set; }
    }

    public interface IMetroFuncDialogModel : IMetroDialogModel
    {
        Presentation ActivePresentation { get; }

        DocumentWindow ActiveWindow { get; }
    }

    /// <summary>
    /// Both parents extend IMetroBasicModel, so an implementing class provides its members only
    /// once.
    /// </summary>
    public interface IMetroFuncFlyoutModel : IMetroFuncDialogModel, IMetroFlyoutModel
    {
    }

    public interface ISupportParentViewModel
    {
        IMvxViewModel ParentViewModel { get; set; }
    }

    public interface ISupportParentViewModel<TParentViewModel> where TParentViewModel : IMvxViewModel
    {
        TParentViewModel ParentViewModel { get; set; }
    }
}
