/*
 * Implements the first verification step shared by subclasses that differ only in the two request
 * paths given to the constructor. A ChangeBindingVerificationCodeMessage supplies the description,
 * captcha, username mode and interval. Repeat requests reuse that captcha and username mode with
 * the request path. On next, the entered code is checked against the validation path, and the
 * returned description is published as a PasswordRequirementDescriptionMessage for a later step.
 */
using Prism.Events;
using Telerik.Windows.Controls;
using System;
using System.Threading.Tasks;
using garriTra.Client.Helpers;
using garriTra.Client.Models;
using garriTra.Client.ViewModels;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;

namespace garriTra.Client.ViewModels.Wizard
{
    public abstract class FirstVerificationViewModel : VerificationCodeViewModel
    {
        private readonly string _getVerificationCodeUri;
        private readonly string _validateCodeUri;
        private ChangeBindingVerificationCodeMessage _msg;
        private PubSubEvent<ChangeBindingVerificationCodeMessage> _event;
        private string _usernameMode;

        protected FirstVerificationViewModel(IMetroDialogModel viewModel, string getVerificationCodeUri, string validateCodeUri) : base(viewModel)
        {
            _getVerificationCodeUri = getVerificationCodeUri;
            _validateCodeUri = validateCodeUri;
        }

        protected override void RegisterMessage()
        {
            _event =
                EventAggregator
                    .GetEvent<PubSubEvent<ChangeBindingVerificationCodeMessage>>();

            // Passing false keeps only a weak reference to the handler; UnRegisterMessage removes
            // it explicitly.
            _event.Subscribe(OnVerificationCodeMessage, ThreadOption.UIThread, false);
        }

        private void OnVerificationCodeMessage(ChangeBindingVerificationCodeMessage e)
        {
            _msg = e;
            Description = e.Description;
            _usernameMode = e.UsernameMode;
            // This step passes an empty account name to the timer, while the second step passes
            // the account name from its message.
            StartTimer("", e.Interval);
        }

        protected override void UnRegisterMessage()
        {
            _event?.Unsubscribe(OnVerificationCodeMessage);
        }

        public override async Task GetVerificationCode()
        {
            var result = await
                ClientHelper.GetVerificationCodeByType(Client, _getVerificationCodeUri, _msg.Captcha, _usernameMode);

            StartTimer("", result.Interval);
        }

        public override async Task GoToNext()
        {
            var result = await
                ClientHelper.ValidateFirstCode(Client, _validateCodeUri, Code);

            EventAggregator.GetEvent<PubSubEvent<PasswordRequirementDescriptionMessage>>()
                 .Publish(new PasswordRequirementDescriptionMessage(result.Description));
        }
    }
}
