/*
 * Drives a send-verification-code button with a cooldown. The command hands SendCodeAsync to the
 * dialog coordinator. A non-null response sets the wait from the response interval, marks the code
 * as sent and starts a one-second timer. Each tick is moved onto the UI thread, where the button
 * text shows the remaining seconds until the countdown hits zero. Reaching zero, a null response
 * or a failed send resets the countdown and allows sending again.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using garriTra.Client.Properties;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Models.Plugin;
using garriTra.Models.User.Signup;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Threading.Tasks;
using System.Timers;

namespace garriTra.Client.ViewModels.Common
{
    public class VerificationViewModel : MetroFuncDialogModel
    {
        /// <summary>
        /// Fires every 1000 ms and, with AutoReset set in the constructor, keeps firing until
        /// ResetCountdown stops it.
        /// </summary>
        private readonly Timer _sendTimer = new Timer(1000.0);
        private readonly Func<Task<SendCodeResponseModel>> _sendCodeFunc;

        private bool _canSend = true;
        private string _code;
        private bool _isTextBoxEnabled;
        /// <summary>
        /// Holds the default countdown; SendCodeAsync replaces it with the response interval, and a
        /// reset restores 60.
        /// </summary>
        private int _remainingTime = 60;
        private string _sendButtonDisplay = Resources.Verification_SendCode;
        private RelayCommand _sendCodeCommand = null;

        public VerificationViewModel() : this(null, null, null, null)
        {
        }

        public VerificationViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, Func<Task<SendCodeResponseModel>> sendCode, IMetroDialogModel viewModel) : base(dialogCoordinator, host, viewModel)
        {
            _sendTimer.Elapsed += CountDownTimer_Elapsed;
            _sendTimer.AutoReset = true;

            _sendCodeFunc = sendCode;
        }

        public string SendButtonDisplay
        {
            get { return _sendButtonDisplay; }
            set { Set(() => SendButtonDisplay, ref _sendButtonDisplay, value); }
        }

        public bool CanSend
        {
            get { return _canSend; }
            set
            {
                // Set returns true only when the value actually changed, so the command re-queries
                // its can-execute state only then.
                if (Set(() => CanSend, ref _canSend, value))
                {
                    SendCodeCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string Code
        {
            get { return _code; }
            set { Set(() => Code, ref _code, value); }
        }

        public bool IsSended
        {
            get { return _isTextBoxEnabled; }
            set { Set(() => IsSended, ref _isTextBoxEnabled, value); }
        }

        public RelayCommand SendCodeCommand
        {
            get { return _sendCodeCommand ?? (_sendCodeCommand = new RelayCommand(SendCodeExecute, SendCodeCanExecute)); }
        }

        /// <summary>
        /// Elapsed is raised off the UI thread, so the countdown step that changes bound properties
        /// is dispatched to it.
        /// </summary>
        private void CountDownTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(CountDownAction);
        }

        private void ResetCountdown()
        {
            // Stopping first means no further tick counts down from the restored value.
            _sendTimer.Stop();
            CanSend = true;
            _remainingTime = 60;
            SendButtonDisplay = Resources.Verification_SendCode;
        }

        private async void SendCodeExecute()
        {
            await this.DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel, SendCodeAsync, "");
        }

        private bool SendCodeCanExecute()
        {
            return CanSend;
        }

        public override void InitializeViewModel()
        {
        }

        public override void FinalizeViewModel()
        {
        }

        /// <summary>
        /// With Interval 3, ticks show 3, 2 and 1, then the fourth tick finds 0 and resets,
        /// re-enabling sending about four seconds after the send.
        /// </summary>
        private void CountDownAction()
        {
            if (_remainingTime > 0)
            {
                SendButtonDisplay = string.Format(Resources.Verification_RemainingTime, _remainingTime);
                _remainingTime--;
            }
            else
            {
                ResetCountdown();
            }
        }

        private async Task SendCodeAsync()
        {
            // Disabling before the await stops the command from starting a second send while one
            // is in flight.
            CanSend = false;
            try
            {
                var response = await _sendCodeFunc();
                // A null response re-enables the button at once, since no timer will run.
                if (response != null)
                {
                    _remainingTime = response.Interval;
                    IsSended = true;
                    _sendTimer.Start();
                }
                else
                {
                    ResetCountdown();
                }
            }
            catch (Exception)
            {
                // Resetting before rethrowing re-enables the button, and the caller still sees the
                // exception.
                ResetCountdown();
                throw;
            }
        }
    }
}
