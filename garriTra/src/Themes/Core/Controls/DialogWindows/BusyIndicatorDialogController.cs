/*
 * Wraps a BusyIndicator control so callers can change its title, message, progress and
 * cancelability from any thread, with each change marshalled through the control's Invoke. On
 * construction it hooks the control's Loaded event to find and wire the PART_Cancel button, and it
 * ties the settings' cancellation token to the same cancel path. Cancelling or closing unhooks
 * those handlers. Closing runs the supplied close callback, then clears IsOpen and raises Closed.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace garriTra.Themes.Core.Controls.DialogWindows
{
    /// <summary>
    /// Constructed only inside this assembly; instances reach callers through
    /// ShowBusyIndicatorAsync.
    /// </summary>
    public class BusyIndicatorDialogController
    {
        /// <summary>
        /// Null until the Loaded handler finds PART_Cancel, so every use checks for null.
        /// </summary>
        private Button _cancelButton;

        private readonly BusyIndicator _busyIndicator;
        private readonly Func<Task> _closeCallBack;

        private bool _isCanceled;
        private bool _isOpen;
        private EventHandler _closed;
        private EventHandler _canceled;

        internal BusyIndicatorDialogController(BusyIndicator control, MetroDialogSettings dialogSettings, Func<Task> closeCallBack)
        {
            _busyIndicator = control;
            _closeCallBack = closeCallBack;

            // Starts open only if the control is already busy; no other code here sets it to true.
            IsOpen = control.IsBusy;
            // Removing the handler before adding it keeps a single subscription even if it was
            // already attached.
            BusyIndicator.Loaded -= BusyIndicatorLoaded;
            BusyIndicator.Loaded += BusyIndicatorLoaded;

            var cancellationToken = dialogSettings.CancellationToken;
            // If the token is already cancelled, the callback runs at once, before the button has
            // been found; a default token that can never cancel never fires it.
            cancellationToken.Register(() => CancelButtonOnClick(null, new RoutedEventArgs()));
        }

        private BusyIndicator BusyIndicator
        {
            get
            {
                return _busyIndicator;
            }
        }

        private Func<Task> CloseCallBack
        {
            get
            {
                return _closeCallBack;
            }
        }

        public bool IsCanceled
        {
            get { return _isCanceled; }
            private set { _isCanceled = value; }
        }

        public bool IsOpen
        {
            get { return _isOpen; }
            private set { _isOpen = value; }
        }

        public event EventHandler Closed
        {
            add
            {
                EventHandler expected;
                var handler = _closed;
                do
                {
                    expected = handler;
                    EventHandler updated = (EventHandler)Delegate.Combine(expected, value);
                    // Swaps in the combined delegate only if the field still holds what was read.
                    // If another thread changed it in between, CompareExchange returns that newer
                    // value and the loop retries with it, so no subscription is lost. The remove
                    // accessors and the Canceled event follow the same pattern.
                    handler = Interlocked.CompareExchange(ref _closed, updated, expected);
                } while (handler != expected);
            }
            remove
            {
                EventHandler expected;
                var handler = _closed;
                do
                {
                    expected = handler;
                    EventHandler updated = (EventHandler)Delegate.Remove(expected, value);
                    handler = Interlocked.CompareExchange(ref _closed, updated, expected);
                } while (handler != expected);
            }
        }

        public event EventHandler Canceled
        {
            add
            {
                EventHandler expected;
                var handler = _canceled;
                do
                {
                    expected = handler;
                    EventHandler updated = (EventHandler)Delegate.Combine(expected, value);
                    handler = Interlocked.CompareExchange(ref _canceled, updated, expected);
                } while (handler != expected);
            }
            remove
            {
                EventHandler expected;
                var handler = _canceled;
                do
                {
                    expected = handler;
                    EventHandler updated = (EventHandler)Delegate.Remove(expected, value);
                    handler = Interlocked.CompareExchange(ref _canceled, updated, expected);
                } while (handler != expected);
            }
        }

        private void BusyIndicatorLoaded(object sender, RoutedEventArgs e)
        {
            // Searches the control's visual children by name; if the template has no PART_Cancel,
            // the button stays null and only the token can cancel.
            _cancelButton = BusyIndicator.FindChild<Button>("PART_Cancel");
            if (_cancelButton == null)
            {
                return;
            }

            _cancelButton.Click -= CancelButtonOnClick;
            _cancelButton.Click += CancelButtonOnClick;
        }

        private void CancelButtonOnClick(object sender, RoutedEventArgs e)
        {
            BusyIndicator.Invoke(() =>
            {
                // A token cancelled before the button is found is still recorded and raised; only
                // disabling the button needs the button.
                IsCanceled = true;
                _canceled?.Invoke(this, EventArgs.Empty);
                if (_cancelButton != null)
                {
                    _cancelButton.IsEnabled = false;
                }
                // Unhooking the click handler here stops a second click from raising Canceled
                // again.
                RemoveCallbacks();
            });
        }

        public void SetTitle(string title)
        {
            BusyIndicator.Invoke(() => BusyIndicator.Title = title);
        }

        public void SetMessage(string message)
        {
            BusyIndicator.Invoke(() => BusyIndicator.Message = message);
        }

        public void SetIndeterminate(bool isIndeterminate)
        {
            BusyIndicator.Invoke(()=> BusyIndicator.IsIndeterminate = isIndeterminate);
        }

        public void SetProgress(double value)
        {
            BusyIndicator.Invoke(() =>
            {
                // Setting a progress value takes the bar out of indeterminate mode so the value is
                // shown.
                BusyIndicator.IsIndeterminate = false;
                BusyIndicator.BusyProgress = value;
            });
        }

        public void SetCancelable(bool value)
        {
            BusyIndicator.Invoke(() => BusyIndicator.IsCancelable = value);
        }

        public Task CloseAsync()
        {
            BusyIndicator.Invoke(() =>
            {
                // When the control is no longer busy, this only skips unhooking the handlers; the
                // close callback below still runs.
                if (!BusyIndicator.IsBusy)
                    return;
                RemoveCallbacks();
            });
            // The continuation runs however the callback task ends, including faulted or
            // cancelled, and marshals the IsOpen change and the Closed event back through the
            // control.
            return CloseCallBack().ContinueWith(a => BusyIndicator.Invoke(() =>
                {
                    IsOpen = false;
                    _closed?.Invoke(this, EventArgs.Empty);
                }));
        }

        private void RemoveCallbacks()
        {
            _busyIndicator.CancelCommand?.SafeRemoveCanExecuteChangedHandler();
            _busyIndicator.Loaded -= BusyIndicatorLoaded;
            if (_cancelButton != null)
            {
                _cancelButton.Click -= CancelButtonOnClick;
            }
        }
    }
}
