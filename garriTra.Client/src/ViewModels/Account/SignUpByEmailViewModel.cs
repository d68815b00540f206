using MahApps.Metro.Controls.Dialogs;
using garriTra.Client.Properties;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;
using garriTra.Models.User.Account;

namespace garriTra.Client.ViewModels.Account
{
    /// <summary>
    ///     Email sign up view model
    /// </summary>
    public class SignUpByEmailViewModel : EmailValidationViewModel
    {
        /// <summary>
        /// The constructor sets no operation value, so this returns whatever the field holds by
        /// default.
        /// </summary>
        private readonly AccountOperation _accountOperation;
        /// <summary>
        /// The caption comes from the resources when the dialog is created, not when it is shown.
        /// </summary>
        private readonly string _signUpButtonDisplay;
        /// <summary>
        /// The terms are shown only in the sign-up dialogs. The reset dialogs set this to false.
        /// </summary>
        private readonly bool _protocolVisible;
        /// <summary>
        /// The user can type the new account's address.
        /// </summary>
        private readonly bool _userNameEditable;

        /// <summary>
        ///     SignUpByEmailViewModel constructor
        /// </summary>
        /// <param name="dialogCoordinator">Dialog coordinator model</param>
        /// <param name="host">Plugin host's</param>
        /// <param name="viewModel">Dialog view model</param>
        public SignUpByEmailViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host,
            IMetroDialogModel viewModel) : base(dialogCoordinator, host, viewModel)
        {
            // Initialize signUpButtonDisplay
            _signUpButtonDisplay = Resources.SignUp;

            // Initialize protocol visible
            _protocolVisible = true;

            // Initialize user name editable
            _userNameEditable = true;
        }

        /// <summary>
        /// Sign-up differs from reset by this value, the terms flag and the caption. The type and
        /// hint come from EmailValidationViewModel.
        /// </summary>
        public override AccountOperation AccountOperation => _accountOperation;

        public override string SubmitButtonDisplay => _signUpButtonDisplay;

        public override bool IsProtocolVisible => _protocolVisible;

        public override bool IsUserNameEditable => _userNameEditable;
    }
}
