/*
 * Forgot-password page built on PasswordVerificationViewModel. SendCode requests a password
 * verification code for the stored message's username and captcha. GoToNext validates the entered
 * Code and publishes the password requirement description for the next page.
 */
using System.Threading.Tasks;
using Prism.Events;
using garriTra.Client.Helpers;
using garriTra.Client.Models;
using garriTra.Client.Models.Http.Response.Body;
using IntervalModel = garriTra.Client.Models.Http.Response.Body.IntervalModel;

namespace garriTra.Client.ViewModels.Wizard
{
    /// <summary>
    /// 显示忘记密码的验证码页面。需要结合<see cref="PasswordVerificationViewModel"/>来使用。
    /// </summary>
    public class ForgetPasswordVerificationViewModel : PasswordVerificationViewModel
    {
        public ForgetPasswordVerificationViewModel(garriTra.Controls.Models.IMetroDialogModel viewModel) :
            base(viewModel)
        {
        }

        protected override async Task<IntervalModel> SendCode()
        {
            return
                await Client.GetPasswordVerificationCode(Message.Username, Message.Captcha);
        }


        public override async Task GoToNext()
        {
            var message = await Client.ValidatePasswordCode(Code);
            // If validation returns null, nothing is published and no password requirement message
            // goes out.
            if (message != null)
            {
                EventAggregator.GetEvent<PubSubEvent<PasswordRequirementDescriptionMessage>>().Publish(
                    new PasswordRequirementDescriptionMessage(message.Description));
            }
        }
    }
}
