/*
 * Runs the sign-up verification page on top of VerificationCodeViewModel. It listens for
 * SignUpVerificationCodeMessage, remembers the latest one, shows its description and starts the
 * base countdown with its interval. A resend reuses that remembered message's username, captcha
 * and protocol agreement. On Next it validates the entered code and publishes the returned
 * password requirement description, which pages such as ChangeBindingSecondInitializationViewModel
 * display.
 */
using Prism.Events;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using garriTra.Client.Helpers;
using garriTra.Client.Models;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;

namespace garriTra.Client.ViewModels.Wizard
{
    public class SignUpVerificationViewModel: VerificationCodeViewModel
    {
        /// <summary>
        /// Null until the first message arrives; GetVerificationCode reads it, so a resend presumes
        /// a message was already received.
        /// </summary>
        private SignUpVerificationCodeMessage _lastCodeMessageInfo;

        /// <summary>
        /// Kept so UnRegisterMessage can unsubscribe from the same event; the null-conditional
        /// there covers the case where RegisterMessage never ran.
        /// </summary>
        private PubSubEvent<SignUpVerificationCodeMessage> _signUpVerificationCodeEvent;

        public SignUpVerificationViewModel(IMetroDialogModel viewModel) 
            : base(viewModel)
        {
            
        }

        public override async Task GoToNext()
        {
            var description = await ClientHelper.ValidateSignUpCode(Client, Code);
            // A null result publishes nothing, so the password requirement text elsewhere stays as
            // it was.
            if (description != null)
            {
                EventAggregator.GetEvent<PubSubEvent<PasswordRequirementDescriptionMessage>>()
                .Publish(new PasswordRequirementDescriptionMessage(description.Description));
            }
        }

        protected override void RegisterMessage()
        {
            _signUpVerificationCodeEvent = EventAggregator.GetEvent<PubSubEvent<SignUpVerificationCodeMessage>>();
            _signUpVerificationCodeEvent.Subscribe(OnSignUpVerificationCodeMessageReceived, ThreadOption.UIThread, false);
        }

        private void OnSignUpVerificationCodeMessageReceived(SignUpVerificationCodeMessage e)
        {
            _lastCodeMessageInfo = e;
            Description = e.Description;
            // For example, an Interval of 60 makes the send button show a countdown from 60 before
            // it becomes usable again.
            StartTimer(e.Username, e.Interval);
        }

        protected override void UnRegisterMessage()
        {
            _signUpVerificationCodeEvent?.Unsubscribe(OnSignUpVerificationCodeMessageReceived);
        }

        public override async Task GetVerificationCode()
        {
            var username = _lastCodeMessageInfo.Username;
            var interval =
                await ClientHelper.GetVerificationCode(Client, username, _lastCodeMessageInfo.Captcha, _lastCodeMessageInfo.IsProtocolsAgreed);
            // The countdown restarts with the interval returned by the new request, not the one
            // from the original message.
            StartTimer(username, interval.Interval);
        }
    }
}
