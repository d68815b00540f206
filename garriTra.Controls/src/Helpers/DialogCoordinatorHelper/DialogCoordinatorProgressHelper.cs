/*
 * Extension methods on IDialogCoordinator that run caller work while a MahApps progress dialog is
 * open. Each public overload forwards to an internal runner chosen by the delegate's shape: a
 * synchronous action, an asynchronous action, a synchronous function returning T, or an
 * asynchronous function returning Task<T>. Every runner opens the dialog through
 * OpenProgressAsync, waits 100 ms, runs the work and closes the dialog. On an exception,
 * HandleProgressErrorAsync closes the dialog, logs the error and shows a message unless the
 * exception is an OperationCanceledException. An optional CancellationTokenSource is tied to the
 * dialog's Canceled event.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Threading;
using MahApps.Metro.Controls.Dialogs;
using Task = System.Threading.Tasks.Task;

namespace garriTra.Controls.Helpers.DialogCoordinatorHelper
{
    public static class DialogCoordinatorProgressHelper
    {
        /// <summary>
        /// Shows a simple progress
        /// </summary>
        public static Task ShowSimpleProgressAsync(this IDialogCoordinator dialogCoordinator,
            object viewModel,
            string title,
            string message,
            Action<ProgressDialogController> action,
            string errorMessage,
            CancellationTokenSource cancellationTokenSource = null,
            MetroDialogSettings metroDialogSettings = null)
            => dialogCoordinator.InternalShowSimpleProgressAsync(viewModel, title, message, action, errorMessage,
                cancellationTokenSource, metroDialogSettings);


        /// <summary>
        /// Shows the simple progress async.
        /// </summary>
        /// <param name="dialogCoordinator">The dialog coordinator.</param>
        /// <param name="viewModel">The view model.</param>
        /// <param name="title">The title.</param>
        /// <param name="message">The message.</param>
        /// <param name="action">The action.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="cancellationTokenSource">The cancellation token source.</param>
        /// <param name="metroDialogSettings">The metro dialog settings.</param>
        /// <returns>Task.</returns>
        public static Task ShowSimpleProgressAsync(this IDialogCoordinator dialogCoordinator,
            object viewModel,
            string title,
            string message,
            Func<ProgressDialogController, Task> action,
            string errorMessage,
            CancellationTokenSource cancellationTokenSource = null,
            MetroDialogSettings metroDialogSettings = null)
            => dialogCoordinator.RunSimpleProgressAsyncFunc(viewModel, title, message, action, errorMessage,
                cancellationTokenSource, metroDialogSettings);


        /// <summary>
        /// Shows the simple progress async.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dialogCoordinator">The dialog coordinator.</param>
        /// <param name="viewModel">The view model.</param>
        /// <param name="title">The title.</param>
        /// <param name="message">The message.</param>
        /// <param name="action">The action.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="cancellationTokenSource">The cancellation token source.</param>
        /// <param name="metroDialogSettings">The metro dialog settings.</param>
        /// <returns>Task &lt;T&gt;.</returns>
        public static Task<T> ShowSimpleProgressAsync<T>(this IDialogCoordinator dialogCoordinator,
            object viewModel,
            string title,
            string message,
            Func<ProgressDialogController, T> action,
            string errorMessage,
            CancellationTokenSource cancellationTokenSource = null,
            MetroDialogSettings metroDialogSettings = null)
            => dialogCoordinator.RunSimpleProgressFunc(viewModel, title, message, action, errorMessage,
                cancellationTokenSource, metroDialogSettings);


        /// <summary>
        /// Shows the simple progress async.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dialogCoordinator">The dialog coordinator.</param>
        /// <param name="viewModel">The view model.</param>
        /// <param name="title">The title.</param>
        /// <param name="message">The message.</param>
        /// <param name="action">The action.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="cancellationTokenSource">The cancellation token source.</param>
        /// <param name="metroDialogSettings">The metro dialog settings.</param>
        /// <returns>Task &lt;T&gt;.</returns>
        public static Task<T> ShowSimpleProgressAsync<T>(this IDialogCoordinator dialogCoordinator,
            object viewModel,
            string title,
            string message,
            Func<ProgressDialogController, Task<T>> action,
            string errorMessage,
            CancellationTokenSource cancellationTokenSource = null,
            MetroDialogSettings metroDialogSettings = null)
            => dialogCoordinator.RunSimpleProgressAsyncTaskFunc(viewModel, title, message, action, errorMessage,
                cancellationTokenSource, metroDialogSettings);

        /// <summary>
        /// Shows the simple progress async.
        /// </summary>
        internal static async Task InternalShowSimpleProgressAsync(this IDialogCoordinator dialogCoordinator,
            object viewModel,
            string title,
            string message,
            Action<ProgressDialogController> action,
            string errorMessage,
            CancellationTokenSource cancellationTokenSource = null,
            MetroDialogSettings metroDialogSettings = null)
        {
            // The dialog is opened before the try block, so an exception thrown while opening it
            // is not handled here and reaches the caller directly.
            ProgressDialogController progressDialogController = await dialogCoordinator.OpenProgressAsync(viewModel, title, message, metroDialogSettings, cancellationTokenSource);

            try
            {
                // Every runner pauses 100 ms after the dialog is shown, so the work never starts
                // sooner than that. The pause is inside the try, with the work.
                await Task.Delay(100);
                // After the await, execution resumes on the captured context. When this is called
                // from the UI thread, a long synchronous action holds that thread until it
                // returns.
                action(progressDialogController);
                // The dialog is closed here only when the work succeeds. On an exception, control
                // skips this line and the catch closes the dialog instead.
                await progressDialogController.CloseAsync();
            }
            catch (Exception ex)
            {
                await HandleProgressErrorAsync(dialogCoordinator, progressDialogController, viewModel, ex, errorMessage);
            }
        }

        /// <summary>
        /// Shows the simple progress async.
        /// </summary>
        internal static async Task RunSimpleProgressAsyncFunc(this IDialogCoordinator dialogCoordinator,
            object viewModel,
            string title,
            string message,
            Func<ProgressDialogController, Task> action,
            string errorMessage,
            CancellationTokenSource cancellationTokenSource = null,
            MetroDialogSettings metroDialogSettings = null)
        {
            ProgressDialogController progressDialogController = await dialogCoordinator.OpenProgressAsync(viewModel, title, message, metroDialogSettings, cancellationTokenSource);

            try
            {
                await Task.Delay(100);
                // The returned task is awaited inside the try, so faults raised asynchronously by
                // the work also reach the catch, not only exceptions thrown synchronously.
                await action(progressDialogController);
                await progressDialogController.CloseAsync();
            }
            catch (Exception ex)
            {
                await HandleProgressErrorAsync(dialogCoordinator, progressDialogController, viewModel, ex, errorMessage);
            }
        }

        /// <summary>
        /// Shows the simple progress async.
        /// </summary>
        internal static async Task<T> RunSimpleProgressFunc<T>(this IDialogCoordinator dialogCoordinator,
            object viewModel,
            string title,
            string message,
            Func<ProgressDialogController, T> action,
            string errorMessage,
            CancellationTokenSource cancellationTokenSource = null,
            MetroDialogSettings metroDialogSettings = null)
        {
            ProgressDialogController progressDialogController = await dialogCoordinator.OpenProgressAsync(viewModel, title, message, metroDialogSettings, cancellationTokenSource);
            // The result starts as default so a failure still yields a value. For example, if the
            // work throws, a caller asking for an int gets 0 and a caller asking for a reference
            // type gets null.
            T result = default;
            try
            {
                await Task.Delay(100);
                result = action(progressDialogController);
                await progressDialogController.CloseAsync();
            }
            catch (Exception ex)
            {
                await HandleProgressErrorAsync(dialogCoordinator, progressDialogController, viewModel, ex, errorMessage);
            }
            // The caller cannot tell a failure, already logged and reported, from work that really
            // returned default(T).
            return result;
        }


        /// <summary>
        /// Shows the simple progress async.
        /// </summary>
        internal static async Task<T> RunSimpleProgressAsyncTaskFunc<T>(this IDialogCoordinator dialogCoordinator,
            object viewModel,
            string title,
            string message,
            Func<ProgressDialogController, Task<T>> action,
            string errorMessage,
            CancellationTokenSource cancellationTokenSource = null,
            MetroDialogSettings metroDialogSettings = null)
        {
            ProgressDialogController progressDialogController = await dialogCoordinator.OpenProgressAsync(viewModel, title, message, metroDialogSettings, cancellationTokenSource);
            // As in the synchronous variant, failure or cancellation makes the caller receive
            // default(T) instead of an exception.
            T result = default;
            try
            {
                await Task.Delay(100);
                // The work's task is awaited before CloseAsync, so the dialog stays open until the
                // asynchronous result is ready.
                result = await action(progressDialogController);
                await progressDialogController.CloseAsync();
            }
            catch (Exception ex)
            {
                await HandleProgressErrorAsync(dialogCoordinator, progressDialogController, viewModel, ex, errorMessage);
            }
            return result;
        }


        /// <summary>
        /// Shared by all four runners. It shows a cancelable progress dialog, links it to the
        /// optional token source and switches the bar to indeterminate before handing the
        /// controller to the caller's work.
        /// </summary>
        private static async Task<ProgressDialogController> OpenProgressAsync(
            this IDialogCoordinator dialogCoordinator,
            object viewModel,
            string title,
            string message,
            MetroDialogSettings metroDialogSettings,
            CancellationTokenSource cancellationTokenSource)
        {
            // The settings passed to the dialog are the object returned by
            // DialogCoordinatorHelper.GetNormalMetroDialogSettings, not the caller's own instance.
            // This same object later receives the token.
            MetroDialogSettings mySettings = DialogCoordinatorHelper.GetNormalMetroDialogSettings(metroDialogSettings, false);
            // The isCancelable argument is always true, so the cancel button is shown even when no
            // CancellationTokenSource is given. In that case no handler here reacts to it.
            ProgressDialogController progressDialogController = await dialogCoordinator.ShowProgressAsync(viewModel, title, message, true, mySettings);
            if (cancellationTokenSource != null)
            {
                CancellationToken token = cancellationTokenSource.Token;
                mySettings.CancellationToken = token;
                // Pressing cancel cancels the source and then disposes it on the UI thread. The
                // running work is not stopped here; it must watch the token itself. Once
                // cancelled, the caller's source is disposed and cannot be used again.
                progressDialogController.Canceled += (object sender, EventArgs args) => DispatcherHelper.CheckBeginInvokeOnUI(delegate
                {
                    cancellationTokenSource.Cancel();
                    cancellationTokenSource.Dispose();
                });
            }
            // The bar starts indeterminate. Work can switch to a determinate bar through the
            // controller it receives.
            progressDialogController.SetIndeterminate();
            return progressDialogController;
        }

        /// <summary>
        /// The common failure path for every runner. It runs only after the work or CloseAsync has
        /// thrown, and it receives the caller's errorMessage for logging.
        /// </summary>
        private static async Task HandleProgressErrorAsync(
            IDialogCoordinator dialogCoordinator,
            ProgressDialogController controller,
            object viewModel,
            Exception exception,
            string errorMessage)
        {
            // The progress dialog is closed before any message dialog is shown, so the two dialogs
            // do not overlap.
            await controller.CloseAsync();
            // Every exception is logged, cancellations included, with errorMessage as the log
            // text.
            garriTra.Logger.Log.Error(exception, errorMessage);
            // TaskCanceledException derives from OperationCanceledException, so cancelled tasks
            // also end here silently, without a dialog.
            if (exception is OperationCanceledException)
            {
                return;
            }
            // The user sees exception.Message under the localized Error title. The errorMessage
            // argument goes only to the log and is not shown.
            await dialogCoordinator.ShowMessageAsync(viewModel, Properties.Resources.Error, exception.Message, MessageDialogStyle.Affirmative, DialogCoordinatorHelper.GetNormalMetroDialogSettings(null, false));
        }
    }
}
