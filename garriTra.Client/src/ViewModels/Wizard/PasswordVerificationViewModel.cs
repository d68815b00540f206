/*
 * Abstract base for password-related verification-code pages. It subscribes on the UI thread to
 * AccountNameVerificationCodeMessage, keeps the message, shows its description and starts the
 * timer with its username and interval. Resending goes through the subclass's SendCode, and the
 * interval that comes back restarts the timer. Subclasses decide how the code is sent and what
 * GoToNext does.
 */
using garriTra.Client.Models;
using Prism.Events;
using System;
using System.Threading.Tasks;
using garriTra.Client.Helpers;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;

namespace garriTra.Client.ViewModels.Wizard
{
    /// <summary>
    /// 验证码显示页面。通过验证码相关的验证，生成验证成功后会返回的数据结构。
    /// </summary>
    public abstract class PasswordVerificationViewModel : VerificationCodeViewModel
    {
        private PubSubEvent<AccountNameVerificationCodeMessage> _accountVerificationCodeEvent;
        /// <summary>
        /// Protected so subclasses can read the username and captcha in SendCode; it stays null
        /// until the first event arrives.
        /// </summary>
        protected AccountNameVerificationCodeMessage Message { get; set; }

        protected PasswordVerificationViewModel(IMetroDialogModel viewModel) : base(viewModel)
        {
        }

        /// <summary>
        /// Subclasses send the code to the server and return the response, whose Interval restarts
        /// the countdown.
        /// </summary>
        protected abstract Task<Models.Http.Response.Body.IntervalModel> SendCode();

        protected override void RegisterMessage()
        {
            _accountVerificationCodeEvent = EventAggregator.GetEvent<PubSubEvent<AccountNameVerificationCodeMessage>>();

            _accountVerificationCodeEvent.Subscribe(OnVerificationCodeMessageReceived, ThreadOption.UIThread, false);
        }

        private void OnVerificationCodeMessageReceived(AccountNameVerificationCodeMessage e)
        {
            Message = e;
            Description = Message.Description;
            StartTimer(e.Username, e.Interval);
        }

        protected override void UnRegisterMessage()
        {
            // The null-conditional covers the case where RegisterMessage never subscribed.
            _accountVerificationCodeEvent?.Unsubscribe(OnVerificationCodeMessageReceived);
        }

        public override async Task GetVerificationCode()
        {
            var message = await SendCode();
            // Message must already be set by a received event, otherwise reading Username fails.
            StartTimer(Message.Username, message.Interval);
        }
    }
}
