// Stand-in for MvvmCross: a task a view model starts and watches.
using System;
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public sealed class MvxNotifyTask
    {
        private MvxNotifyTask(Task task)
        {
            Task = task;
        }

        /// <summary>The task being watched.</summary>
        public Task Task { get; }

        /// <summary>Starts the action and watches the task it returns.</summary>
        public static MvxNotifyTask Create(Func<Task> asyncAction)
        {
            return new MvxNotifyTask(asyncAction());
        }
    }
}
