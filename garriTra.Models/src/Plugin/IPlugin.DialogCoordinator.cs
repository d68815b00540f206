/*
 * Declares how view models request dialogs. An element is first associated with a context object,
 * and later calls find it through that same context. Prompt, alert and confirm calls complete with
 * the window's closing arguments.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using AddinExpress.MSO;
using garriTra.Models.Common;
using Telerik.Windows.Controls;

namespace garriTra.Models.Plugin
{
    public interface IDialogCoordinator
    {
        void SetAssociation(DependencyObject element, object context);

        DependencyObject GetAssociation(object context);

        Task<WindowClosedEventArgs> ShowPromptAsync(object context, string title, string message,
            DialogParameters dialogParameters = null);

        Task<WindowClosedEventArgs> ShowAlertAsync(object context, string title, string message,
            DialogParameters dialogParameters = null);

        Task<WindowClosedEventArgs> ShowConfirmAsync(object context, string title, string message,
            DialogParameters dialogParameters = null);

        /// <summary>
        /// Unlike the other calls, this completes with a controller, through which the caller sets
        /// progress, message and cancel state and closes the dialog.
        /// </summary>
        Task<IProgressDialogController> ShowProgressAsync(object context, string title, string message,
            CancellationTokenSource cancellationTokenSource = null);
    }

    public interface IProgressDialogController
    {
        bool IsCanceled { get; }

        event EventHandler Canceled;

        event EventHandler Closed;

        void SetCancelable(bool value);

        /// <summary>
        /// Switches to an indeterminate display instead of the numeric value given through
        /// SetProgress.
        /// </summary>
        void SetIndeterminate();

        void SetProgress(double value);

        void SetMessage(string message);

        void Close();
    }
}
