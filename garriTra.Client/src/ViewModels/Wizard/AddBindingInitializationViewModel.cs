/*
 * Requests a verification code for adding a binding, then publishes the result on the event
 * aggregator so the next wizard step can continue. The mode given to the constructor is passed
 * unchanged to both the request and the published message.
 */
using System;
using System.Threading.Tasks;
using garriTra.Client.Controls;
using garriTra.Client.Helpers;
using garriTra.Client.Models;
using garriTra.IoC;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;
using Prism.Events;
using Telerik.Windows.Controls.Wizard;

namespace garriTra.Client.ViewModels.Wizard
{
    public class AddBindingInitializationViewModel : AccountNameWithCaptchaViewModel
    {
        /// <summary>
        /// This value is set once per instance and used both for the code request and for the
        /// message.
        /// </summary>
        private readonly AccountNameMode mode;

        public AddBindingInitializationViewModel(IMetroDialogModel viewModel, AccountNameMode mode) : base(viewModel)
        {
            this.mode = mode;
        }

        public override async Task GoToNext()
        {
            string username = this.Username;
            var model = await ClientHelper.GetAddBindingVerificationCode(this.Client, username, this.CaptchaString, this.mode);
            // Publishing happens only after the awaited request returns, so if the request throws,
            // no message is sent.
            this.EventAggregator.GetEvent<PubSubEvent<AccountModeVerificationCodeMessage>>().Publish(new AccountModeVerificationCodeMessage(this.Username, this.CaptchaString, model.Interval, model.Description, this.mode));
        }
    }
}
