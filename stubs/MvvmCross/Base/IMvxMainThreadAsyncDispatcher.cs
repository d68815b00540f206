// Stand-in for MvvmCross: runs work on the main (UI) thread.
using System;
using System.Threading.Tasks;

namespace MvvmCross.Base
{
    public interface IMvxMainThreadAsyncDispatcher
    {
        bool IsOnMainThread { get; }

        Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true);

        Task ExecuteOnMainThreadAsync(Func<Task> action, bool maskExceptions = true);
    }

    /// <summary>
    /// Runs the work at once where no other thread is the main one; a platform overrides the three members.
    /// </summary>
    public class MvxMainThreadAsyncDispatcher : IMvxMainThreadAsyncDispatcher
    {
        public virtual bool IsOnMainThread => true;

        public virtual Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true)
        {
            try
            {
                action();
            }
            catch (Exception) when (maskExceptions)
            {
            }
            return Task.CompletedTask;
        }

        public virtual async Task ExecuteOnMainThreadAsync(Func<Task> action, bool maskExceptions = true)
        {
            try
            {
                await action().ConfigureAwait(true);
            }
            catch (Exception) when (maskExceptions)
            {
            }
        }
    }
}
