// Stand-in for MahApps.Metro: the dialogs of a MetroWindow, shown as plain WPF dialog windows it owns.
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace MahApps.Metro.Controls.Dialogs
{
    public static class DialogManager
    {
        /// <summary>
        /// A modal message with the style's buttons. The task ends when the dialog closes; closing
        /// it without a button gives Negative.
        /// </summary>
        public static Task<MessageDialogResult> ShowMessageAsync(this MetroWindow window, string title, string message,
            MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null)
        {
            return GetDispatcher(window).InvokeAsync(() =>
            {
                // The window's own settings are read on its thread.
                settings ??= window?.MetroDialogOptions ?? new MetroDialogSettings();
                var result = MessageDialogResult.Negative;
                var dialog = new DialogWindow(window, title, message, settings);
                dialog.AddButton(settings.AffirmativeButtonText, true, false, () =>
                {
                    result = MessageDialogResult.Affirmative;
                    dialog.Close();
                });
                if (style == MessageDialogStyle.AffirmativeAndNegative)
                {
                    dialog.AddButton(settings.NegativeButtonText, false, true, () =>
                    {
                        result = MessageDialogResult.Negative;
                        dialog.Close();
                    });
                }

                using (settings.CancellationToken.Register(() => dialog.Dispatcher.BeginInvoke(new System.Action(dialog.CloseIfOpen))))
                {
                    dialog.ShowDialog();
                }

                return result;
            }).Task;
        }

        /// <summary>
        /// A modal input box. The task gives the text entered, or null where the dialog was
        /// cancelled or closed.
        /// </summary>
        public static Task<string> ShowInputAsync(this MetroWindow window, string title, string message, MetroDialogSettings settings = null)
        {
            return GetDispatcher(window).InvokeAsync(() =>
            {
                // The window's own settings are read on its thread.
                settings ??= window?.MetroDialogOptions ?? new MetroDialogSettings();
                string result = null;
                var dialog = new DialogWindow(window, title, message, settings);
                var input = new TextBox { Text = settings.DefaultText ?? "", Margin = new Thickness(0, 8, 0, 0) };
                dialog.Body.Children.Add(input);
                dialog.AddButton(settings.AffirmativeButtonText, true, false, () =>
                {
                    result = input.Text;
                    dialog.Close();
                });
                dialog.AddButton(settings.NegativeButtonText, false, true, dialog.Close);
                dialog.Loaded += (sender, args) => input.Focus();

                using (settings.CancellationToken.Register(() => dialog.Dispatcher.BeginInvoke(new System.Action(dialog.CloseIfOpen))))
                {
                    dialog.ShowDialog();
                }

                return result;
            }).Task;
        }

        /// <summary>
        /// A progress window that stays open, beside its owner, until the returned controller
        /// closes it.
        /// </summary>
        public static Task<ProgressDialogController> ShowProgressAsync(this MetroWindow window, string title, string message,
            bool isCancelable = false, MetroDialogSettings settings = null)
        {
            return GetDispatcher(window).InvokeAsync(() =>
            {
                // The window's own settings are read on its thread.
                settings ??= window?.MetroDialogOptions ?? new MetroDialogSettings();
                var dialog = new DialogWindow(window, title, message, settings);
                var controller = new ProgressDialogController(dialog, settings, isCancelable);
                dialog.Show();
                return controller;
            }).Task;
        }

        private static Dispatcher GetDispatcher(MetroWindow window)
        {
            return window?.Dispatcher ?? Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
        }
    }
}
