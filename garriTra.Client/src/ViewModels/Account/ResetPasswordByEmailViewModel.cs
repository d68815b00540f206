/*
 * Email dialog for resetting a password: it sends ResetPassword both when requesting a code and
 * when submitting, titles the flyout as a password change, hides the protocol agreement and keeps
 * the user name read-only.
 */
using garriTra.Client.Properties;
using garriTra.Controls.Models;
using garriTra.Models.Plugin;
using garriTra.Models.User.Account;
using MahApps.Metro.Controls.Dialogs;

namespace garriTra.Client.ViewModels.Account
{
    public class ResetPasswordByEmailViewModel : EmailValidationViewModel
    {
        private readonly string _submitButtonDisplay = Resources.ResetPassword;
        private readonly AccountOperation _accountOperation = AccountOperation.ResetPassword;
        private readonly bool _isProtocolVisible = false;
        /// <summary>
        /// Read-only, so UserName must be set by whoever opens the dialog; the code request uses
        /// whatever value it holds.
        /// </summary>
        private readonly bool _isUserNameEditable = false;

        public ResetPasswordByEmailViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
            // Set after the base constructor has run, so it replaces any header set earlier.
            Header = Resources.Binding_ChangePassword;
        }

        public override string SubmitButtonDisplay => _submitButtonDisplay;

        public override AccountOperation AccountOperation => _accountOperation;

        public override bool IsProtocolVisible => _isProtocolVisible;

        public override bool IsUserNameEditable => _isUserNameEditable;
    }
}
