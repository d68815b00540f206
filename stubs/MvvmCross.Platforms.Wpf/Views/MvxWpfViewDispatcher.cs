// Stand-in for MvvmCross.Platforms.Wpf: the view dispatcher that runs on the WPF UI thread.
using System;
using System.Threading.Tasks;
using System.Windows.Threading;
using MvvmCross.Presenters;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Wpf.Views
{
    public class MvxWpfViewDispatcher : MvxViewDispatcher
    {
        private readonly Dispatcher _dispatcher;

        public MvxWpfViewDispatcher(Dispatcher dispatcher, IMvxViewPresenter presenter)
            : base(presenter)
        {
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
        }

        public override bool IsOnMainThread => _dispatcher.CheckAccess();

        public override Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true)
        {
            if (IsOnMainThread)
                return base.ExecuteOnMainThreadAsync(action, maskExceptions);
            return _dispatcher.InvokeAsync(() => base.ExecuteOnMainThreadAsync(action, maskExceptions)).Task.Unwrap();
        }

        public override Task ExecuteOnMainThreadAsync(Func<Task> action, bool maskExceptions = true)
        {
            if (IsOnMainThread)
                return base.ExecuteOnMainThreadAsync(action, maskExceptions);
            return _dispatcher.InvokeAsync(() => base.ExecuteOnMainThreadAsync(action, maskExceptions)).Task.Unwrap();
        }
    }
}
