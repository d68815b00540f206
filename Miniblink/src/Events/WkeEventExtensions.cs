namespace Miniblink.Events
{
    using Miniblink.Core;
    using System;

    /// <summary>
    /// 事件触发扩展
    /// </summary>
    internal static class WkeEventExtensions
    {
        /// <summary>
        /// Raises a cancelable event to all its subscribers with one event data, and answers whether
        /// any of them set Cancel. No subscriber means not cancelled.
        /// </summary>
        internal static bool Raise<T>(this EventHandler<T> handler, object sender, T e)
            where T : EventArgs, ICancelEventArgs
        {
            handler?.Invoke(sender, e);
            return e.Cancel;
        }
    }
}
