/*
 * Shows MahApps message and progress dialogs for a PowerPoint Application by opening a separate
 * host window for each request. ShowMessageAsync and ShowProgressAsync both pass their dialog call
 * to WaitHandlerAsync. WaitHandlerAsync sets IsBusy, creates and shows the host window, and runs
 * the dialog on the UI dispatcher. It finishes when the dialog gives a result or the window starts
 * closing. IsBusy is cleared when the host window closes, and the other IDialogCoordinator members
 * throw NotSupportedException.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Threading;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Helpers.WindowHelper;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Controls.Controls
{
    public class SimpleDialogCoordinator : System.Windows.Controls.Control, IDialogCoordinator
    {
        /// <summary>
        /// Registered in the static constructor with a default of false; it is true from the start
        /// of a dialog request until its host window closes.
        /// </summary>
        public static readonly DependencyProperty IsBusyProperty;

        /// <summary>
        /// Passed to MetroWindowsHelper each time a host window is created.
        /// </summary>
        private readonly Application _application;

        static SimpleDialogCoordinator()
        {
            IsBusyProperty = DependencyProperty.Register(nameof(IsBusy),
                typeof(bool), typeof(SimpleDialogCoordinator), new PropertyMetadata(false));

            // Makes a default style keyed to this type apply instead of the base Control style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SimpleDialogCoordinator),
                new FrameworkPropertyMetadata(typeof(SimpleDialogCoordinator)));
        }

        public SimpleDialogCoordinator(Application application)
        {
            _application = application;
        }

        public bool IsBusy
        {
            get { return (bool)this.GetValue(IsBusyProperty); }
            set { this.SetValue(IsBusyProperty, value); }
        }

        public Task<string> ShowInputAsync(object context, string title, string message, MetroDialogSettings settings = null)
        {
            throw new NotSupportedException();
        }

        public string ShowModalInputExternal(object context, string title, string message, MetroDialogSettings settings = null)
        {
            throw new NotSupportedException();
        }

        public Task<LoginDialogData> ShowLoginAsync(object context, string title, string message, LoginDialogSettings settings = null)
        {
            throw new NotSupportedException();
        }

        public LoginDialogData ShowModalLoginExternal(object context, string title, string message, LoginDialogSettings settings = null)
        {
            throw new NotSupportedException();
        }

        public async Task<MessageDialogResult> ShowMessageAsync(object context, string title, string message, MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null)
        {
            DialogCoordinatorWindow temp = null;

            // The host window is captured so it can be closed once the user answers. If the window
            // closes first, the result is default(MessageDialogResult) and temp is still null, so
            // the window is not closed a second time.
            var result = await this.WaitHandlerAsync(async window =>
            {
                var res = await DialogManager.ShowMessageAsync(window, title, message, style, DialogCoordinatorHelper.GetNormalMetroDialogSettings(settings, false));
                temp = window;
                return res;
            });

            temp?.Close();

            return result;
        }

        public MessageDialogResult ShowModalMessageExternal(object context, string title, string message, MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null)
        {
            throw new NotSupportedException();
        }

        public async Task<ProgressDialogController> ShowProgressAsync(object context, string title, string message, bool isCancelable = false, MetroDialogSettings settings = null)
        {
            return await this.WaitHandlerAsync(async window =>
            {
                var controller = await DialogManager.ShowProgressAsync(window, title, message, isCancelable, DialogCoordinatorHelper.GetNormalMetroDialogSettings(settings, false));

                // The progress host window stays open after this method returns. It closes only
                // when the caller closes the controller, and that also clears IsBusy through the
                // window's Closed handler.
                controller.Closed += (sender, args) => window.Close();

                return controller;
            });
        }

        public Task ShowMetroDialogAsync(object context, BaseMetroDialog dialog, MetroDialogSettings settings = null)
        {
            throw new NotSupportedException();
        }

        public Task HideMetroDialogAsync(object context, BaseMetroDialog dialog, MetroDialogSettings settings = null)
        {
            throw new NotSupportedException();
        }

        public Task<TDialog> GetCurrentDialogAsync<TDialog>(object context) where TDialog : BaseMetroDialog
        {
            throw new NotSupportedException();
        }

        private async Task<T> WaitHandlerAsync<T>(Func<DialogCoordinatorWindow, Task<T>> action)
        {
            this.IsBusy = true;

            var temp = MetroWindowsHelper.CreateWindow(_application, typeof(DialogCoordinatorWindow), true) as DialogCoordinatorWindow;
            // If the helper does not return a DialogCoordinatorWindow, the request ends at once
            // with default(T).
            if (temp == null) return default(T);

            // Completed by whichever comes first, the dialog result or the window's Closing event;
            // TrySetResult turns the later call into a no-op.
            var source = new TaskCompletionSource<T>();

            temp.Closing += (sender, args) => source.TrySetResult(default(T));
            temp.Closed += (sender, args) => this.IsBusy = false;
            temp.Show();

            // Runs the dialog call on the UI dispatcher. A null action or null task leaves the
            // source to be completed only when the window closes.
            DispatcherHelper.RunAsync(async () =>
            {
                var task = action?.Invoke(temp);
                if (task == null) return;

                var result = await task;
                source.TrySetResult(result);
            });

            var res = await source.Task;

            return res;
        }
    }
}
