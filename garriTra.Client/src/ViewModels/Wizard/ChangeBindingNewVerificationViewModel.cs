/*
 * Runs the second verification step. It waits for a ChangeBindingSecondVerificationCodeMessage,
 * keeps it, shows its description and starts the timer. When the user asks for a new code, it
 * reuses the stored account name, captcha and username mode. On next, it validates the entered
 * code and publishes the response as a CommonSuccessModel event, which SuccessViewModel receives.
 */
using Prism.Events;
using System.Threading.Tasks;
using garriTra.Client.Helpers;
using garriTra.Client.Models;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.IoC;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;

namespace garriTra.Client.ViewModels.Wizard
{
    public class ChangeBindingNewVerificationViewModel : VerificationCodeViewModel
    {
        /// <summary>
        /// Set only by OnSecondVerificationCodeMessage. GetVerificationCode reads it, so that
        /// message must arrive before a code is requested again.
        /// </summary>
        private ChangeBindingSecondVerificationCodeMessage _msg;
        private PubSubEvent<ChangeBindingSecondVerificationCodeMessage> _event;
        
        public ChangeBindingNewVerificationViewModel(IMetroDialogModel viewModel) : base(viewModel)
        {
        }

        public override async Task GoToNext()
        {
            var result = await ClientHelper.ValidateNewCode(Client, Code);

            EventAggregator.GetEvent<PubSubEvent<CommonSuccessModel>>().Publish(result);
        }

        protected override void RegisterMessage()
        {
            _event =
                EventAggregator
                    .GetEvent<PubSubEvent<ChangeBindingSecondVerificationCodeMessage>>();

            // Passing false keeps only a weak reference to the handler, so this subscription does
            // not keep the view model alive.
            _event.Subscribe(OnSecondVerificationCodeMessage, ThreadOption.UIThread, false);
        }

        private void OnSecondVerificationCodeMessage(ChangeBindingSecondVerificationCodeMessage e)
        {
            _msg = e;
            Description = e.Description;
            StartTimer(e.AccountName, e.Interval);
        }

        protected override void UnRegisterMessage()
        {
            _event?.Unsubscribe(OnSecondVerificationCodeMessage);
        }

        public override async Task GetVerificationCode()
        {
            var result = await
                ClientHelper.GetSecondVerificationCodeByType(Client, _msg.AccountName, _msg.Captcha, _msg.UsernameMode);

            StartTimer(_msg.AccountName, result.Interval);
        }
    }
}
