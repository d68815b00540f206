/*
 * Sign-up step that loads the protocol texts during initialization. Next stays disabled until the
 * base conditions hold and the user has agreed to the protocols. On Next, it requests a
 * verification code and publishes the username, captcha, interval, agreement flag and description
 * for the following step.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using garriTra.Client.Helpers;
using garriTra.Client.Models;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.IoC;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;
using Prism.Events;
using Telerik.Windows.Controls.Wizard;

namespace garriTra.Client.ViewModels.Wizard
{
    public class UserInitializationProtocolViewModel : AccountNameWithCaptchaViewModel
    {
        private bool _isProtocolsAgreed;
        /// <summary>
        /// This field stays null until Initialization has finished fetching the protocols.
        /// </summary>
        private SignUpProtocolsModel _protocols;

        public UserInitializationProtocolViewModel(IMetroDialogModel viewModel) : base(viewModel)
        {
            this.ButtonsDisplayMode = WizardPageButtonsDisplayMode.Previous | WizardPageButtonsDisplayMode.Next;
        }

        public bool IsProtocolsAgreed
        {
            get { return this._isProtocolsAgreed; }
            set
            {
                // SetProperty returns false when the value is unchanged, so the Next button state
                // is refreshed only on a real change.
                if (!this.SetProperty(ref this._isProtocolsAgreed, value)) return;
                this.RefreshNextButtonState();
            }
        }

        public SignUpProtocolsModel Protocols
        {
            get { return this._protocols; }
            set { this.SetProperty(ref this._protocols, value); }
        }

        protected override bool GetIsNextEnabled()
        {
            // Both conditions must hold, so valid base input with the agreement unchecked still
            // gives false.
            return base.GetIsNextEnabled() && this.IsProtocolsAgreed;
        }

        private async Task Initialization()
        {
            var protocols = await ClientHelper.GetSignUpProtocols(this.Client);
            this.Protocols = protocols;
        }

        protected override async Task Initialize()
        {
            // The base initialization runs first, and only then are the protocols fetched.
            await base.Initialize();
            await this.Initialization();
        }

        public override async Task GoToNext()
        {
            string username = this.Username;
            var model = await ClientHelper.GetVerificationCode(this.Client, username, this.CaptchaString, true);
            this.EventAggregator.GetEvent<PubSubEvent<SignUpVerificationCodeMessage>>().Publish(new SignUpVerificationCodeMessage(this.Username, this.CaptchaString, model.Interval, this.IsProtocolsAgreed, model.Description));
        }
    }
}
