/*
 * Forms the abstract base for wizard pages where the user types a verification code and may ask
 * for it again. Subclasses register their messages and perform the actual request. StartTimer
 * disables the send button and starts a one-second timer. Each tick marshals Count to the UI
 * thread, which shows the remaining seconds and decrements them until zero, then StopTimer
 * re-enables the button and restores its text. The timer handler is attached in
 * InitializeViewModel and detached in FinalizeViewModel. Next is enabled only while Code is
 * non-empty.
 */
using Prism.Commands;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Timers;
using garriTra.Client.Properties;
using garriTra.Helpers.ThreadingHelper;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using Telerik.Windows.Controls.Wizard;

namespace garriTra.Client.ViewModels.Wizard
{
    public abstract class VerificationCodeViewModel: WizardPageViewModel
    {
        private string _accountName;

        private string _code;

        private string _description;

        /// <summary>
        /// Seconds left before the send button is enabled again; StartTimer sets it and Count
        /// lowers it by one per tick.
        /// </summary>
        private int _interval;

        // ReSharper disable once PrivateFieldCanBeConvertedToLocalVariable
        private readonly Timer _countdownTimer;

        private DelegateCommand _refreshCodeCommand;

        private string _sendCodeButtonDisplay;

        private bool _sendCodeButtonIsEnabled;

        protected VerificationCodeViewModel(IMetroDialogModel viewModel) 
            : base(viewModel)
        {
            // Elapsed fires every 1000 ms and, with System.Timers' default AutoReset, keeps
            // repeating until Stop is called.
            _countdownTimer = new Timer(1000);
            _sendCodeButtonDisplay = Resources.Verification_SendCode;
            ButtonsDisplayMode = (WizardPageButtonsDisplayMode)6;
        }

        /// <summary>
        /// 发送验证码按钮的显示文字
        /// </summary>
        public string SendCodeButtonDisplay
        {
            get => _sendCodeButtonDisplay;
            set => SetProperty(ref _sendCodeButtonDisplay, value);
        }

        /// <summary>
        /// 发送验证码按钮是否可用
        /// </summary>
        public bool SendCodeButtonIsEnabled
        {
            get => _sendCodeButtonIsEnabled;
            set => SetProperty(ref _sendCodeButtonIsEnabled, value);
        }

        public DelegateCommand RefreshCodeCommand => _refreshCodeCommand ?? (_refreshCodeCommand = new DelegateCommand(RefreshCodeFunc));

        public string AccountName
        {
            get => _accountName;
            set => SetProperty(ref _accountName, value);
        }

        /// <summary> 
        /// Gets or sets a verification code
        /// </summary>     
        public String Code
        {
            get => _code;
            set
            {
                // SetProperty returns true only when the value actually changed, so the Next
                // button state is refreshed only on real edits.
                if (SetProperty(ref _code, value))
                {
                    RefreshNextButtonState();
                }
            }
        }

        /// <summary> 
        /// Gets or sets a description of accept protocols
        /// </summary>     
        public String Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        protected override bool GetIsNextEnabled()
        {
            // Only null or empty disables Next; whitespace counts as a code.
            return !string.IsNullOrEmpty(Code);
        }

        public override void InitializeViewModel()
        {
            // Subscribed here rather than in the constructor so FinalizeViewModel can remove
            // exactly this handler.
            _countdownTimer.Elapsed += OnCountdownTimeElapsed;
            RegisterMessage();
        }

        public override void FinalizeViewModel()
        {
            _countdownTimer.Elapsed -= OnCountdownTimeElapsed;
            UnRegisterMessage();
        }

        /// <summary>
        /// 验证码按钮的点击功能
        /// </summary>
        private async void RefreshCodeFunc()
        {
            // GetVerificationCodeFunc rethrows after stopping the timer, so the coordinator still
            // receives the failure.
            await DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel,
                GetVerificationCodeFunc,
                "fail to send validation code");
        }

        protected abstract void RegisterMessage();

        protected abstract void UnRegisterMessage();

        public abstract Task GetVerificationCode();

        protected void StartTimer(string username, int interval)
        {
            AccountName = username;
            _interval = interval;

            // Disabling the button prevents another request while the countdown runs; only
            // StopTimer enables it again.
            SendCodeButtonIsEnabled = false;
            // 开始倒计时
            _countdownTimer.Start();
        }

        /// <summary>
        /// 停止验证码按钮定时器
        /// </summary>
        private void StopTimer()
        {
            _countdownTimer.Stop();

            // 验证码按钮的文本
            SendCodeButtonIsEnabled = true;
            SendCodeButtonDisplay = Resources.Verification_SendCode;
        }

        private void OnCountdownTimeElapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers raises Elapsed on a thread-pool thread, so the bound properties
            // changed in Count are updated through the UI dispatcher.
            DispatcherHelper.CheckBeginInvokeOnUi(Count);
        }

        private async Task GetVerificationCodeFunc()
        {
            try
            {
                await GetVerificationCode();
            }
            catch (Exception)
            {
                // A failed request leaves the button enabled with its default text, so the user
                // can try again.
                StopTimer();
                throw;
            }
        }

        private void Count()
        {
            // With an interval of 3, ticks one to three show 3, 2 and 1, and the fourth tick finds
            // 0 and stops, so the button returns about four seconds after StartTimer.
            if (_interval > 0)
            {
                SendCodeButtonDisplay = string.Format(Resources.Verification_RemainingTime, _interval);
                _interval--;
            }
            else
            {
                StopTimer();
            }
        }
    }
}
