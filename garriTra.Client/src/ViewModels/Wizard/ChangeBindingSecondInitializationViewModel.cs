/*
 * Runs the account-name-and-captcha step of changing a binding, and shows the password requirement
 * text that other pages publish through the event aggregator. The constructor keeps the old
 * account id. On Next it requests a binding verification code using the inherited client, username
 * and captcha. It then publishes a ChangeBindingSecondVerificationCodeMessage carrying the
 * captcha, the returned interval and description, the old account id and the username, so a later
 * page can continue from there.
 */
using garriTra.Client.Helpers;
using garriTra.Client.Models;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;
using Prism.Events;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace garriTra.Client.ViewModels.Wizard
{
    public class ChangeBindingSecondInitializationViewModel: AccountNameWithCaptchaViewModel
    {
        /// <summary>
        /// Not used on this page; it is only passed on unchanged in the published verification-code
        /// message.
        /// </summary>
        private readonly string _oldAccountId;

        public ChangeBindingSecondInitializationViewModel(IMetroDialogModel viewModel, string accountId) 
            : base(viewModel)
        {
            _oldAccountId = accountId;
        }

        /// <summary> 
        /// Gets or sets a description of password complexity requirements 
        /// </summary>     
        public String Description
        {
            get => _description;
            set => SetProperty(ref _description, value);
        }

        /// <summary>
        /// Prism's third argument false keeps only a weak reference to this subscriber, and the
        /// handler runs on the UI thread because it sets a bound property.
        /// </summary>
        public override void InitializeViewModel()
        {
            // 密码开放的所用的限制（长度，大小写，字符等）描述改变时
            EventAggregator.GetEvent<PubSubEvent<PasswordRequirementDescriptionMessage>>()
                .Subscribe(OnPasswordRequirementDescriptionMessageReceived, ThreadOption.UIThread, false);
        }

        public override async Task GoToNext()
        {
            // If this request throws, nothing is published, so the next page never receives the
            // message.
            var interval = await ClientHelper.GetBindingVerificationCode(Client, Username, CaptchaString);
            EventAggregator.GetEvent<PubSubEvent<ChangeBindingSecondVerificationCodeMessage>>()
                 .Publish(new ChangeBindingSecondVerificationCodeMessage(CaptchaString, interval.Interval, interval.Description, _oldAccountId, Username));
        }

      //   密码开放的所用的限制（长度，大小写，字符等）描述改变时
        private void OnPasswordRequirementDescriptionMessageReceived(PasswordRequirementDescriptionMessage e)
        {
            Description = e.Description;
        }

        private string _description;

    }
}
