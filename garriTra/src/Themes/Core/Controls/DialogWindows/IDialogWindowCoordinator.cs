/*
 * Async dialog service built on MahApps.Metro types: every call takes a context object and returns
 * a Task yielding input text, a message result, a busy-indicator controller, or plain completion
 * for a toast.
 */
using MahApps.Metro.Controls.Dialogs;
using System.Threading.Tasks;

namespace garriTra.Themes.Core.Controls.DialogWindows
{
    public interface IDialogWindowCoordinator
    {
        Task<string> ShowInputAsync(object context, string title, string message, MetroDialogSettings settings = null);

        /// <summary>
        /// The nullable result lets an implementation return null as well as a button result.
        /// </summary>
        Task<MessageDialogResult?> ShowMessageAsync(object context, string title,
            string message, MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null);

        Task<BusyIndicatorDialogController> ShowBusyIndicatorAsync(object context, string title, string message,
            bool isCancelable = false, MetroDialogSettings settings = null);

        Task ShowToastAsync(object context, string message, int duration);
    }
}
