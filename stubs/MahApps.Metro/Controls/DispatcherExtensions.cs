// Stand-in for MahApps.Metro: running code on the thread of a WPF object.
using System;
using System.Windows.Threading;

namespace MahApps.Metro.Controls
{
    public static class DispatcherExtensions
    {
        /// <summary>Runs the function on the object's thread and returns its result.</summary>
        public static T Invoke<T>(this DispatcherObject dispatcherObject, Func<T> func)
        {
            if (dispatcherObject == null)
            {
                throw new ArgumentNullException(nameof(dispatcherObject));
            }

            return dispatcherObject.Dispatcher.CheckAccess() ? func() : dispatcherObject.Dispatcher.Invoke(func);
        }

        /// <summary>Runs the action on the object's thread.</summary>
        public static void Invoke(this DispatcherObject dispatcherObject, Action action)
        {
            if (dispatcherObject == null)
            {
                throw new ArgumentNullException(nameof(dispatcherObject));
            }

            if (dispatcherObject.Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcherObject.Dispatcher.Invoke(action);
            }
        }
    }
}
