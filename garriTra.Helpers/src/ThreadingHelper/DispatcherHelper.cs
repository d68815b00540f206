/*
 * Runs work on the dispatcher that UiDispatcher picks. CheckBeginInvokeOnUi runs the work inline
 * when the caller already owns that dispatcher and otherwise queues it without waiting. Both
 * RunAsync overloads always queue and return a task for the queued work.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace garriTra.Helpers.ThreadingHelper
{
    /// <summary>
    ///     在界面线程上执行：界面线程为 WPF 应用的调度器，没有应用时为当前线程的调度器.
    /// </summary>
    public static class DispatcherHelper
    {
        /// <summary>
        /// Without a WPF Application, Dispatcher.CurrentDispatcher returns, or creates, the
        /// dispatcher of whichever thread reads this, so a background caller gets its own thread's
        /// dispatcher.
        /// </summary>
        public static Dispatcher UiDispatcher => Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;

        /// <summary>
        ///     已在界面线程时直接执行，否则排入界面线程.
        /// </summary>
        public static void CheckBeginInvokeOnUi(Action action)
        {
            var dispatcher = UiDispatcher;
            if (dispatcher.CheckAccess())
            {
                // Runs inline, so an exception goes straight back to the caller, unlike in the
                // queued branch.
                action();
            }
            else
            {
                dispatcher.BeginInvoke(action);
            }
        }

        public static Task RunAsync(Action action)
        {
            return UiDispatcher.InvokeAsync(action).Task;
        }

        /// <summary>
        ///     异步委托在界面线程上执行，返回的任务在委托的任务完成时完成.
        /// </summary>
        public static Task RunAsync(Func<Task> action)
        {
            // Without Unwrap, the task would finish as soon as the delegate returned its inner
            // task, not when that inner task ends.
            return UiDispatcher.InvokeAsync(action).Task.Unwrap();
        }
    }
}
