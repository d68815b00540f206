// Stand-in for MahApps.Metro: shows a context's dialogs on the MetroWindow the context is registered with.
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace MahApps.Metro.Controls.Dialogs
{
    public class DialogCoordinator : IDialogCoordinator
    {
        public static readonly IDialogCoordinator Instance = new DialogCoordinator();

        public Task<string> ShowInputAsync(object context, string title, string message, MetroDialogSettings settings = null)
        {
            return GetMetroWindow(context).ShowInputAsync(title, message, settings);
        }

        public Task<MessageDialogResult> ShowMessageAsync(object context, string title, string message,
            MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null)
        {
            return GetMetroWindow(context).ShowMessageAsync(title, message, style, settings);
        }

        public Task<ProgressDialogController> ShowProgressAsync(object context, string title, string message,
            bool isCancelable = false, MetroDialogSettings settings = null)
        {
            return GetMetroWindow(context).ShowProgressAsync(title, message, isCancelable, settings);
        }

        /// <summary>
        /// The MetroWindow holding the element the context is registered with; for a context that
        /// is not registered, the application's active MetroWindow; else null, and the dialog
        /// then has no owner.
        /// </summary>
        private static MetroWindow GetMetroWindow(object context)
        {
            var association = DialogParticipation.GetAssociation(context);
            if (association != null)
            {
                var window = association.Invoke(() => association as MetroWindow ?? Window.GetWindow(association) as MetroWindow);
                if (window != null)
                {
                    return window;
                }
            }

            var application = Application.Current;
            return application?.Dispatcher.Invoke(() => application.Windows.OfType<MetroWindow>().FirstOrDefault(w => w.IsActive));
        }
    }
}
