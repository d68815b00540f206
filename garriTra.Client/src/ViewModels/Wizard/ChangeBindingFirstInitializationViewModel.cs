/*
 * Supplies the endpoint path for the first step of changing a binding. The inherited GoToNext
 * sends this path, together with the captcha and the username mode, to request a code.
 */
using garriTra.IoC;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;
using Telerik.Windows.Controls.Wizard;

namespace garriTra.Client.ViewModels.Wizard
{
    public class ChangeBindingFirstInitializationViewModel : ChangeBindingInitializationViewModel
    {
        private readonly string uri;

        public ChangeBindingFirstInitializationViewModel(IMetroDialogModel viewModel, string usernameMode) : base(viewModel, usernameMode)
        {
            // Uri returns this fixed path.
            this.uri = "/user/bind/old/code";
            this.ButtonsDisplayMode = WizardPageButtonsDisplayMode.Previous | WizardPageButtonsDisplayMode.Next;
        }

        public override string Uri
        {
            get { return this.uri; }
        }
    }
}
