/*
 * Shared base for wizard steps that request a verification code from an endpoint path chosen by
 * the subclass. GoToNext sends that path with the entered captcha and the username mode. It then
 * publishes the returned interval and description, so a later step can proceed.
 */
using System;
using System.Threading.Tasks;
using garriTra.Client.Helpers;
using garriTra.Client.Models;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;
using Prism.Events;
using Telerik.Windows.Controls.Wizard;

namespace garriTra.Client.ViewModels.Wizard
{
    public abstract class ChangeBindingInitializationViewModel : CaptchaViewModel
    {
        private readonly string usernameMode;

        protected ChangeBindingInitializationViewModel(IMetroDialogModel viewModel, string usernameMode) : base(viewModel)
        {
            this.usernameMode = usernameMode;
            this.ButtonsDisplayMode = WizardPageButtonsDisplayMode.Previous | WizardPageButtonsDisplayMode.Next;
        }

        /// <summary>
        /// Uri is read on each GoToNext call, so each subclass decides which endpoint is used.
        /// </summary>
        public abstract string Uri { get; }

        public string UsernameMode
        {
            get { return this.usernameMode; }
        }

        public override async Task GoToNext()
        {
            var model = await ClientHelper.GetVerificationCodeByType(this.Client, this.Uri, this.CaptchaString, this.UsernameMode);
            this.EventAggregator.GetEvent<PubSubEvent<ChangeBindingVerificationCodeMessage>>().Publish(new ChangeBindingVerificationCodeMessage(this.CaptchaString, model.Interval, model.Description, this.UsernameMode));
        }
    }
}
