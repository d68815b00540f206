/*
 * Requests a password verification code for the entered account name and captcha. It then
 * publishes the account name, the captcha, and the response's interval and description, so the
 * next wizard step can use them.
 */
using System;
using System.Threading.Tasks;
using garriTra.Client.Helpers;
using garriTra.Client.Models;
using garriTra.IoC;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;
using Prism.Events;
using Telerik.Windows.Controls.Wizard;

namespace garriTra.Client.ViewModels.Wizard
{
    public class ForgetPasswordInitializationViewModel : AccountNameWithCaptchaViewModel
    {
        public ForgetPasswordInitializationViewModel(IMetroDialogModel viewModel) : base(viewModel)
        {
        }

        public override async Task GoToNext()
        {
            string username = this.Username;
            // Publishing waits for this call, so if it throws, no message is sent.
            var model = await ClientHelper.GetPasswordVerificationCode(this.Client, username, this.CaptchaString);
            this.EventAggregator.GetEvent<PubSubEvent<AccountNameVerificationCodeMessage>>().Publish(new AccountNameVerificationCodeMessage(this.Username, this.CaptchaString, model.Interval, model.Description));
        }
    }
}
