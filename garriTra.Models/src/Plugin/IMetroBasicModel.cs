/*
 * Declares the contracts for view models shown as flyouts or dialogs, the lifecycle members they
 * share, access to the active PowerPoint presentation and window, and the native handle of a
 * plugin view.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Office.Interop.PowerPoint;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Office = Microsoft.Office.Core;

namespace garriTra.Models.Plugin
{
    public interface IMetroFlyoutModel : IMetroBasicModel
    {
        bool IsOpen { get; set; }
    }

    public interface IMetroDialogModel : IMetroBasicModel
    {
        IMetroDialogModel ThisViewModel { get; }

        /// <summary>
        /// Kept as object because the DialogParentHelper extensions cast it to either a
        /// CustomTaskPane or a RadWindow.
        /// </summary>
        object RootControl { get; set; }
    }

    public interface IMetroBasicModel
    {
        string Header { get; }

        string Id { get; }

        Type ViewType { get; }

        bool IsInitialized { get; }

        /// <summary>
        /// Initialization and finalization each come in a synchronous and an asynchronous form.
        /// </summary>
        void InitializeViewModel();

        void FinalizeViewModel();

        Task InitializeViewModelAsync();

        Task FinalizeViewModelAsync();
    }

    public interface IMetroFuncModel
    {
        PowerPoint.Presentation ActivePresentation { get; }

        PowerPoint.DocumentWindow ActiveWindow { get; }
    }

    public interface IPluginView
    {
        IntPtr HWnd { get; }
    }
}
