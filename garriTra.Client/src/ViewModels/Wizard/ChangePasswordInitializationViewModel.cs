/*
 * Reuses the shared code-request step with a password-change endpoint path. GoToNext therefore
 * publishes the same kind of message as the binding-change step.
 */
using garriTra.IoC;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;
using Telerik.Windows.Controls.Wizard;

namespace garriTra.Client.ViewModels.Wizard
{
    public class ChangePasswordInitializationViewModel : ChangeBindingInitializationViewModel
    {
        private readonly string uri;

        public ChangePasswordInitializationViewModel(IMetroDialogModel viewModel, string usernameMode) : base(viewModel,usernameMode)
        {
            this.uri = "/user/password/code";
        }

        public override string Uri
        {
            get { return this.uri; }
        }
    }
}
