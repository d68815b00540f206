using MahApps.Metro.Controls.Dialogs;
using garriTra.Client.Properties;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;
using garriTra.Models.User.Account;

namespace garriTra.Client.ViewModels.Account
{
    /// <summary>
    ///     Forget password by email view model
    /// </summary>
    public class ForgotPasswordByEmailViewModel : EmailValidationViewModel
    {
        /// <summary>
        /// These values are fixed per instance in the constructor. The overrides below only return
        /// them, so the bound view sees constant values and needs no change notification.
        /// </summary>
        private readonly string _ensureButtonDisplay;
        /// <summary>
        /// ForgotPassword marks this dialog as a password reset rather than a sign-up, even though it shares
        /// the email type and hint from the base class.
        /// </summary>
        private readonly AccountOperation _operation;
        /// <summary>
        /// The terms are hidden here because a reset works on an existing account. The sign-up view
        /// models set this to true.
        /// </summary>
        private readonly bool _protocolVisible;
        /// <summary>
        /// Stays true so the user can type the address of the account to reset.
        /// </summary>
        private readonly bool _userNameEditable;

        /// <summary>
        ///     ForgotPasswordByEmailViewModel constructor
        /// </summary>
        /// <param name="dialogCoordinator">Dialog coordinator model</param>
        /// <param name="host">Plugin host's</param>
        /// <param name="viewModel">Dialog view model</param>
        public ForgotPasswordByEmailViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host,
            IMetroDialogModel viewModel) : base(dialogCoordinator, host, viewModel)
        {
            // Initialize protocol visible
            _protocolVisible = false;

            // Initialize operation
            _operation = AccountOperation.ForgotPassword;

            // Initialize user name editable
            _userNameEditable = true;

            // Initialize resetButtonDisplay
            _ensureButtonDisplay = Resources.ResetPassword;
        }

        /// <summary>
        ///     Submit button display
        /// </summary>
        public override string SubmitButtonDisplay => _ensureButtonDisplay;

        /// <summary>
        ///     Account operation
        /// </summary>
        public override AccountOperation AccountOperation => _operation;

        /// <summary>
        ///     Is protocol visible
        /// </summary>
        public override bool IsProtocolVisible => _protocolVisible;


        /// <summary>
        ///     Is user name editable
        /// </summary>
        public override bool IsUserNameEditable => _userNameEditable;
    }
}
