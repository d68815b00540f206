// Stand-in for MahApps.Metro: drives an open progress dialog (text, progress, cancel, close).
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls.Dialogs
{
    public class ProgressDialogController
    {
        private readonly DialogWindow _dialog;
        private readonly ProgressBar _progressBar;
        private readonly Button _cancelButton;

        internal ProgressDialogController(DialogWindow dialog, MetroDialogSettings settings, bool isCancelable)
        {
            _dialog = dialog;
            // Progress bounds are fixed at 0 and 1 in this stub, unlike MahApps, where Minimum and
            // Maximum can be set on the controller and SetProgress checks against them.
            _progressBar = new ProgressBar { Minimum = 0, Maximum = 1, Height = 6, Margin = new Thickness(0, 8, 0, 0), IsIndeterminate = true };
            _dialog.Body.Children.Add(_progressBar);
            _cancelButton = _dialog.AddButton(settings.NegativeButtonText, false, true, Cancel);
            _cancelButton.Visibility = isCancelable ? Visibility.Visible : Visibility.Collapsed;

            // Closing the window by its own close box counts as cancelling where that is allowed.
            _dialog.Closing += (sender, args) =>
            {
                if (IsOpen)
                {
                    if (_cancelButton.Visibility == Visibility.Visible)
                    {
                        Cancel();
                    }

                    args.Cancel = true;
                }
            };
            settings.CancellationToken.Register(() => _dialog.Dispatcher.BeginInvoke(new Action(Cancel)));
            IsOpen = true;
        }

        /// <summary>Raised once, when the user cancels.</summary>
        public event EventHandler Canceled;

        /// <summary>Raised when the dialog has closed.</summary>
        public event EventHandler Closed;

        public bool IsCanceled { get; private set; }

        public bool IsOpen { get; private set; }

        public void SetIndeterminate()
        {
            _dialog.Invoke(() => _progressBar.IsIndeterminate = true);
        }

        /// <summary>Progress between 0 and 1.</summary>
        public void SetProgress(double value)
        {
            if (value < 0 || value > 1)
            {
                throw new ArgumentOutOfRangeException(nameof(value));
            }

            _dialog.Invoke(() =>
            {
                _progressBar.IsIndeterminate = false;
                _progressBar.Value = value;
            });
        }

        public void SetCancelable(bool value)
        {
            _dialog.Invoke(() => _cancelButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed);
        }

        public void SetTitle(string title)
        {
            _dialog.Invoke(() => _dialog.Title = title ?? "");
        }

        public void SetMessage(string message)
        {
            _dialog.Invoke(() => _dialog.MessageText.Text = message ?? "");
        }

        public Task CloseAsync()
        {
            return _dialog.Dispatcher.InvokeAsync(() =>
            {
                if (!IsOpen)
                {
                    return;
                }

                IsOpen = false;
                _dialog.Close();
                Closed?.Invoke(this, EventArgs.Empty);
            }).Task;
        }

        private void Cancel()
        {
            if (IsCanceled || !IsOpen)
            {
                return;
            }

            IsCanceled = true;
            _cancelButton.IsEnabled = false;
            Canceled?.Invoke(this, EventArgs.Empty);
        }
    }
}
