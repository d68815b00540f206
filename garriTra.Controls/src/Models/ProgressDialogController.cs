/*
 * Drives a shared MetroBusyIndicator for one long operation: the constructor shows it and wires
 * the cancel button, the Set methods update cancelability, progress and text, and Close hides it.
 * Every update after construction is queued on the UI dispatcher at Background priority. Each
 * update therefore runs later, in queue order, and the Closed and Canceled events are raised on
 * the UI thread. Cancellation can come from the button or, once cancelable, from the optional
 * token source.
 */
using garriTra.Controls.Controls;
using garriTra.Helpers.ThreadingHelper;
using garriTra.Models.Plugin;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace garriTra.Controls.Models
{
    public class ProgressDialogController : IProgressDialogController
    {
        private readonly MetroBusyIndicator _busyIndicator;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private CancellationTokenRegistration _cancellationTokenRegistration;

        /// <summary>
        /// Touches the indicator directly, so it must be called on the indicator's UI thread; the
        /// indicator starts non-cancelable.
        /// </summary>
        internal ProgressDialogController(MetroBusyIndicator busyIndicator, string message, CancellationTokenSource cancellationTokenSource = null)
        {
            _busyIndicator = busyIndicator;
            _cancellationTokenSource = cancellationTokenSource;

            _busyIndicator.IsBusy = true;
            _busyIndicator.BusyContent = message;
            _busyIndicator.IsCancelable = false;
            _busyIndicator.CancelButton.IsEnabled = true;
            // Detaching first avoids a second handler when the same indicator is reused.
            _busyIndicator.CancelButton.Click -= CancelButton_Click;
            _busyIndicator.CancelButton.Click += CancelButton_Click;
        }

        public bool IsCanceled { get; private set; }

        public event EventHandler Closed;
        public event EventHandler Canceled;

        public void SetCancelable(bool value)
        {
            Invoke(() =>
            {
                _busyIndicator.IsCancelable = value;
                // With a token source, cancelability also follows its token: if cancellation was
                // already requested the registration is left alone, otherwise true registers a
                // callback that reports cancellation and false drops it.
                if (_cancellationTokenSource != null)
                {
                    if (_cancellationTokenSource.IsCancellationRequested)
                        return;

                    if (value)
                    {
                        _cancellationTokenRegistration = _cancellationTokenSource.Token.Register(ProgressDialogController_OnCanceled);
                    }
                    else
                    {
                        _cancellationTokenRegistration.Dispose();
                    }
                }
            });
        }

        public void SetIndeterminate()
        {
            Invoke(() =>
            {
                _busyIndicator.IsIndeterminate = true;
            });
        }

        public void SetProgress(double value)
        {
            Invoke(() =>
            {
                _busyIndicator.IsIndeterminate = false;
                // The input is a fraction, so 0.42 becomes 42.
                _busyIndicator.ProgressValue = value * 100;
            });
        }

        public void SetMessage(string message)
        {
            Invoke(() =>
            {
                _busyIndicator.BusyContent = message;
            });
        }

        public void Close()
        {
            Invoke(() =>
            {
                _busyIndicator.CancelButton.Click -= CancelButton_Click;
                _busyIndicator.IsBusy = false;
                Closed?.Invoke(this, EventArgs.Empty);
            });
        }

        private void Invoke(Action action)
        {
            DispatcherHelper.UiDispatcher.InvokeAsync(action, DispatcherPriority.Background);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // IsCanceled and the event are set in a queued action, so right after a click
            // IsCanceled may still read false.
            ProgressDialogController_OnCanceled();
            _cancellationTokenSource?.Cancel();
        }

        private void ProgressDialogController_OnCanceled()
        {
            Invoke(() =>
            {
                IsCanceled = true;
                _busyIndicator.CancelButton.IsEnabled = false;
                Canceled?.Invoke(this, EventArgs.Empty);
            });
        }
    }
}
