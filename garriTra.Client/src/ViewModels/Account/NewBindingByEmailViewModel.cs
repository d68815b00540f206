/*
 * Email dialog for binding a new account: it uses the Bind operation, shows a new-binding label on
 * the submit button, hides the protocol agreement and lets the user type the user name.
 */
using garriTra.Client.Properties;
using garriTra.Controls.Models;
using garriTra.Models.Plugin;
using garriTra.Models.User.Account;
using MahApps.Metro.Controls.Dialogs;

namespace garriTra.Client.ViewModels.Account
{
    public class NewBindingByEmailViewModel : EmailValidationViewModel
    {
        /// <summary>
        /// Bind is sent both when requesting the code and when submitting.
        /// </summary>
        private readonly AccountOperation _accountOperation = AccountOperation.Bind;
        private readonly string _submitButtonDisplay = Resources.Binding_NewBinding;
        private readonly bool _isProtocolVisible = false;
        /// <summary>
        /// Editable because the user enters the address to bind here, unlike the reset-password
        /// dialogs, which lock it.
        /// </summary>
        private readonly bool _isUserNameEditable = true;

        public NewBindingByEmailViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
        }

        public override AccountOperation AccountOperation => _accountOperation;

        public override string SubmitButtonDisplay => _submitButtonDisplay;

        public override bool IsProtocolVisible => _isProtocolVisible;

        public override bool IsUserNameEditable => _isUserNameEditable;
    }
}
