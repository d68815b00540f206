// Stand-in for MvvmCross: commands that run a task; CanExecute is false while it runs unless
// concurrent execution is allowed.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace MvvmCross.Commands
{
    public abstract class MvxAsyncCommandBase : MvxCommandBase
    {
        private readonly object _syncRoot = new object();
        private readonly bool _allowConcurrentExecutions;
        private CancellationTokenSource _cancellationTokenSource;
        private int _concurrentExecutions;

        protected MvxAsyncCommandBase(bool allowConcurrentExecutions = false)
        {
            _allowConcurrentExecutions = allowConcurrentExecutions;
        }

        protected CancellationToken CancelToken => _cancellationTokenSource?.Token ?? CancellationToken.None;

        public bool IsRunning => _concurrentExecutions > 0;

        public void Cancel()
        {
            lock (_syncRoot)
            {
                _cancellationTokenSource?.Cancel();
            }
        }

        protected abstract bool CanExecuteImpl(object parameter);

        protected abstract Task ExecuteAsyncImpl(object parameter);

        public bool CanExecute(object parameter)
        {
            if (!_allowConcurrentExecutions && IsRunning)
                return false;
            return CanExecuteImpl(parameter);
        }

        public bool CanExecute() => CanExecute(null);

        /// <summary>
        /// Fire and forget, as ICommand asks; an exception of the task is thrown on the calling context.
        /// </summary>
        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter, false).ConfigureAwait(true);
        }

        public void Execute() => Execute(null);

        protected async Task ExecuteAsync(object parameter, bool hideCanceledException)
        {
            if (!CanExecute(parameter))
                return;

            var first = false;
            lock (_syncRoot)
            {
                _concurrentExecutions++;
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                    first = true;
                }
            }
            if (first || !_allowConcurrentExecutions)
                RaiseCanExecuteChanged();

            try
            {
                await ExecuteAsyncImpl(parameter).ConfigureAwait(true);
            }
            catch (OperationCanceledException) when (hideCanceledException)
            {
            }
            finally
            {
                var last = false;
                lock (_syncRoot)
                {
                    _concurrentExecutions--;
                    if (_concurrentExecutions == 0)
                    {
                        _cancellationTokenSource?.Dispose();
                        _cancellationTokenSource = null;
                        last = true;
                    }
                }
                if (last || !_allowConcurrentExecutions)
                    RaiseCanExecuteChanged();
            }
        }
    }

    public class MvxAsyncCommand : MvxAsyncCommandBase, IMvxAsyncCommand
    {
        private readonly Func<CancellationToken, Task> _execute;
        private readonly Func<bool> _canExecute;

        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
            _execute = _ => execute();
            _canExecute = canExecute;
        }

        public MvxAsyncCommand(Func<CancellationToken, Task> execute, Func<bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public Task ExecuteAsync(object parameter = null) => ExecuteAsync(parameter, true);

        protected override bool CanExecuteImpl(object parameter) => _canExecute == null || _canExecute();

        protected override Task ExecuteAsyncImpl(object parameter) => _execute(CancelToken);
    }

    public class MvxAsyncCommand<T> : MvxAsyncCommandBase, IMvxAsyncCommand<T>
    {
        private readonly Func<T, CancellationToken, Task> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
            _execute = (p, _) => execute(p);
            _canExecute = canExecute;
        }

        public MvxAsyncCommand(Func<T, CancellationToken, Task> execute, Func<T, bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public Task ExecuteAsync(T parameter) => ExecuteAsync(parameter, true);

        public void Execute(T parameter) => base.Execute(parameter);

        public bool CanExecute(T parameter) => base.CanExecute(parameter);

        protected override bool CanExecuteImpl(object parameter) => _canExecute == null || _canExecute(MvxCommand<T>.Cast(parameter));

        protected override Task ExecuteAsyncImpl(object parameter) => _execute(MvxCommand<T>.Cast(parameter), CancelToken);
    }
}
