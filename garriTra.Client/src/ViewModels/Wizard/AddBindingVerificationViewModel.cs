/*
 * Drives the verification-code step when a bound account is added. It subscribes on the UI thread
 * to AccountModeVerificationCodeMessage, keeps the message, shows its description and starts the
 * timer from its username and interval. A resend reuses the stored username, captcha and
 * account-name mode. After the entered Code is validated, the server's NeedSetPassword flag
 * decides whether a CommonSuccessModel or a PasswordRequirementDescriptionMessage is published.
 */
using garriTra.Client.Models;
using garriTra.Client.Models.Http.Response.Body;
using Prism.Events;
using System.Threading.Tasks;
using garriTra.Client.Helpers;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;
using CommonSuccessModel = garriTra.Client.Models.Http.Response.Body.CommonSuccessModel;

namespace garriTra.Client.ViewModels.Wizard
{
    /// <summary>
    /// 添加绑定帐号时的验证页面
    /// </summary>
    public class AddBindingVerificationViewModel : VerificationCodeViewModel
    {
        /// <summary>
        /// Kept so UnRegisterMessage can unsubscribe the same handler; it stays null until
        /// RegisterMessage runs.
        /// </summary>
        private PubSubEvent<AccountModeVerificationCodeMessage> _accountVerificationCodeEvent;

        public AddBindingVerificationViewModel(IMetroDialogModel viewModel)
            : base(viewModel)
        {
        }

        /// <summary>
        /// Copied from the last validation response; true routes the wizard to password setup
        /// instead of the success page.
        /// </summary>
        public bool NeedSetPassword { get; set; }

        /// <summary>
        /// Null until the first event arrives, and GetVerificationCode reads it without a check, so
        /// a message must be received before a resend.
        /// </summary>
        private AccountModeVerificationCodeMessage Message { get; set; }

        protected override void RegisterMessage()
        {
            _accountVerificationCodeEvent = EventAggregator
                .GetEvent<PubSubEvent<AccountModeVerificationCodeMessage>>();

            // UIThread runs the handler on the UI thread, where bound properties such as
            // Description are updated; false keeps only a weak reference to the subscriber.
            _accountVerificationCodeEvent.Subscribe(OnVerificationCodeMessageReceived, ThreadOption.UIThread, false);
        }

        private void OnVerificationCodeMessageReceived(AccountModeVerificationCodeMessage e)
        {
            Message = e;
            Description = e.Description;
            StartTimer(e.Username, e.Interval);
        }

        protected override void UnRegisterMessage()
        {
            _accountVerificationCodeEvent?.Unsubscribe(OnVerificationCodeMessageReceived);
        }

        public override async Task GetVerificationCode()
        {
            var message = await
                Client.GetAddBindingVerificationCode(Message.Username, Message.Captcha, Message.AccountNameMode);
            // The interval from the resend response, not the original message, restarts the
            // countdown.
            StartTimer(Message.Username, message.Interval);
        }

        public override async Task GoToNext()
        {
            var message = await Client.ValidateCode(Code);
            NeedSetPassword = message.NeedSetPassword;
            if (!NeedSetPassword)
            {
                EventAggregator.GetEvent<PubSubEvent<CommonSuccessModel>>().Publish(
                    new CommonSuccessModel(message.Thumbnail, message.Description));
            }
            else
            {
                EventAggregator.GetEvent<PubSubEvent<PasswordRequirementDescriptionMessage>>()
                    .Publish(new PasswordRequirementDescriptionMessage(message.Description));
            }
        }
    }
}
