// Stand-in for MahApps.Metro: dialogs shown for a view model (the context) on the window it is registered with.
using System.Threading.Tasks;

namespace MahApps.Metro.Controls.Dialogs
{
    public interface IDialogCoordinator
    {
        Task<string> ShowInputAsync(object context, string title, string message, MetroDialogSettings settings = null);

        Task<MessageDialogResult> ShowMessageAsync(object context, string title, string message,
            MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null);

        Task<ProgressDialogController> ShowProgressAsync(object context, string title, string message,
            bool isCancelable = false, MetroDialogSettings settings = null);
    }
}
