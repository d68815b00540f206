/*
 * Adds extension methods on the MahApps IDialogCoordinator for showing messages, alerts and
 * confirmations, and for running a delegate under an error guard. Every dialog's settings pass
 * through DialogCoordinatorHelper.GetNormalMetroDialogSettings before reaching ShowMessageAsync.
 * The guarded ShowSimpleMessageAsync overloads run the caller's action, log any exception with the
 * caller's errorMessage, and then show a dialog whose text comes from BuildTitle and BuildMessage.
 * They do not rethrow the exception, so the caller only sees it through the log and the dialog.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using garriTra.Controls.Properties;
using garriTra.Logger;
using MahApps.Metro.Controls.Dialogs;

namespace garriTra.Controls.Helpers.DialogCoordinatorHelper
{
    /// <summary>
    /// 对话框提示相关扩展类
    /// </summary>
    public static class DialogCoordinatorMessageHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string BuildTitle(this Exception exception)
        {
            // The title does not depend on the exception, so every error dialog from this class
            // gets the same localized Error text.
            return Resources.Error;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string BuildMessage(this Exception exception)
        {
            // The exception's Message fills the placeholder in the ErrorFormatMessage resource, so
            // the user sees the raw exception text inside a localized frame.
            return string.Format(Resources.ErrorFormatMessage, exception.Message);
        }

        /// <summary>
        /// 显示一个简单的、通用的以及安静的MahApps样式消息对话框
        /// 默认使用错误消息对话框，可通过参数messageDialogStyle重置。
        /// 如果需要更改需自定义对话框相关参数，请使用metroDialogSettings参数。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<MessageDialogResult> ShowSimpleMessageAsync(this IDialogCoordinator dialogCoordinator, object viewModel, string title, string message, MessageDialogStyle messageDialogStyle = MessageDialogStyle.Affirmative, MetroDialogSettings metroDialogSettings = null)
        {
            return await dialogCoordinator.ShowMessageAsync(viewModel, title, message, messageDialogStyle, DialogCoordinatorHelper.GetNormalMetroDialogSettings(metroDialogSettings, false));
        }

        /// <summary>
        /// 显示一个只有确定按钮的提示对话框，关闭后返回
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<Telerik.Windows.Controls.WindowClosedEventArgs> ShowAlertAsync(this IDialogCoordinator dialogCoordinator, object viewModel, string title, string message)
        {
            // The MahApps result is discarded, so closing the dialog in any way counts as
            // acknowledged.
            await dialogCoordinator.ShowMessageAsync(viewModel, title, message, MessageDialogStyle.Affirmative, DialogCoordinatorHelper.GetNormalMetroDialogSettings());
            // DialogResult is always true here, which lets callers treat alerts and confirmations
            // through the same Telerik WindowClosedEventArgs shape.
            return new Telerik.Windows.Controls.WindowClosedEventArgs { DialogResult = true };
        }

        /// <summary>
        /// 显示确定/取消对话框，DialogResult 为 true 表示用户确定
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<Telerik.Windows.Controls.WindowClosedEventArgs> ShowConfirmAsync(this IDialogCoordinator dialogCoordinator, object viewModel, string title, string message, MetroDialogSettings metroDialogSettings = null)
        {
            var result = await dialogCoordinator.ShowMessageAsync(viewModel, title, message, MessageDialogStyle.AffirmativeAndNegative, DialogCoordinatorHelper.GetNormalMetroDialogSettings(metroDialogSettings));
            // Only MessageDialogResult.Affirmative maps to true; Negative or any other result (for
            // example a cancelled dialog) gives DialogResult false.
            return new Telerik.Windows.Controls.WindowClosedEventArgs { DialogResult = result == MessageDialogResult.Affirmative };
        }

        /// <summary>
        /// 简化具有异常处理的操作场景
        /// 默认使用错误消息对话框，可通过参数messageDialogStyle重置。
        /// 如果需要更改需自定义对话框相关参数，请使用metroDialogSettings参数。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task ShowSimpleMessageAsync(this IDialogCoordinator dialogCoordinator, object viewModel, Action action, string errorMessage, MessageDialogStyle messageDialogStyle = MessageDialogStyle.Affirmative, MetroDialogSettings metroDialogSettings = null)
        {
            try
            {
                // The action runs synchronously, so any exception it throws is caught below; async
                // work started inside it without being awaited is not covered.
                action();
            }
            catch (Exception e)
            {
                // Logging comes before the dialog, so the error is recorded even if showing the
                // dialog fails and that exception reaches the caller.
                Log.Error(e, errorMessage);
                await dialogCoordinator.ShowMessageAsync(viewModel, e.BuildTitle(), e.BuildMessage(), messageDialogStyle, DialogCoordinatorHelper.GetNormalMetroDialogSettings(metroDialogSettings, false));
            }
        }

        /// <summary>
        /// 简化具有异常处理的任务类场景
        /// 默认使用错误消息对话框，可通过参数messageDialogStyle重置。
        /// 如果需要更改需自定义对话框相关参数，请使用metroDialogSettings参数。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task ShowSimpleMessageAsync(this IDialogCoordinator dialogCoordinator, object viewModel, Func<Task> handle, string errorMessage, MessageDialogStyle messageDialogStyle = MessageDialogStyle.Affirmative, MetroDialogSettings metroDialogSettings = null)
        {
            try
            {
                // Being inside the try, this catches exceptions that handle throws before
                // returning its Task as well as faults of the awaited Task; a null Task also fails
                // here with NullReferenceException and is caught.
                await handle();
            }
            catch (Exception e)
            {
                Log.Error(e, errorMessage);
                await dialogCoordinator.ShowMessageAsync(viewModel, e.BuildTitle(), e.BuildMessage(), messageDialogStyle, DialogCoordinatorHelper.GetNormalMetroDialogSettings(metroDialogSettings, false));
            }
        }

        /// <summary>
        /// 简化具有异常处理的任务类场景
        /// 默认使用错误消息对话框，可通过参数messageDialogStyle重置。
        /// 如果需要更改需自定义对话框相关参数，请使用metroDialogSettings参数。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<T> ShowSimpleMessageAsync<T>(this IDialogCoordinator dialogCoordinator, object viewModel, Func<T> handle, string errorMessage, MessageDialogStyle messageDialogStyle = MessageDialogStyle.Affirmative, MetroDialogSettings metroDialogSettings = null)
        {
            // This is the value returned when handle throws: null for reference types, 0 for int,
            // false for bool.
            T result = default(T);
            try
            {
                result = handle();
            }
            catch (Exception e)
            {
                Log.Error(e, errorMessage);
                await dialogCoordinator.ShowMessageAsync(viewModel, e.BuildTitle(), e.BuildMessage(), messageDialogStyle, DialogCoordinatorHelper.GetNormalMetroDialogSettings(metroDialogSettings, false));
            }
            // A caller cannot tell a failed call from a handle that really returned default(T)
            // unless it checks the log.
            return result;
        }

        /// <summary>
        /// 简化具有异常处理的任务类场景
        /// 默认使用错误消息对话框，可通过参数messageDialogStyle重置。
        /// 如果需要更改需自定义对话框相关参数，请使用metroDialogSettings参数。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static async Task<T> ShowSimpleMessageAsync<T>(this IDialogCoordinator dialogCoordinator, object viewModel, Func<Task<T>> handle, string errorMessage, MessageDialogStyle messageDialogStyle = MessageDialogStyle.Affirmative, MetroDialogSettings metroDialogSettings = null)
        {
            T result = default(T);
            try
            {
                // result is assigned only when the awaited Task completes successfully, so a
                // faulted Task leaves it at default(T).
                result = await handle();
            }
            catch (Exception e)
            {
                Log.Error(e, errorMessage);
                await dialogCoordinator.ShowMessageAsync(viewModel, e.BuildTitle(), e.BuildMessage(), messageDialogStyle, DialogCoordinatorHelper.GetNormalMetroDialogSettings(metroDialogSettings, false));
            }
            // For example, with T = int and a handle whose Task faults, the error dialog is
            // awaited first and then 0 is returned.
            return result;
        }
    }
}
