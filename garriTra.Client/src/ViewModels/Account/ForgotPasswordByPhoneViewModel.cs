using MahApps.Metro.Controls.Dialogs;
using garriTra.Client.Properties;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;
using garriTra.Models.User.Account;

namespace garriTra.Client.ViewModels.Account
{
    /// <summary>
    ///     Forget password by phone view model
    /// </summary>
    public class ForgotPasswordByPhoneViewModel : PhoneValidationViewModel
    {
        /// <summary>
        /// These values mirror ForgotPasswordByEmailViewModel. Only the base class differs, which
        /// supplies the phone hint, the phone account type and the area-code list.
        /// </summary>
        private readonly string _ensureButtonDisplay;
        /// <summary>
        /// ForgotPassword marks this dialog as a password reset rather than a phone sign-up.
        /// </summary>
        private readonly AccountOperation _operation;
        /// <summary>
        /// The terms are hidden for a reset. The phone sign-up view model shows them.
        /// </summary>
        private readonly bool _protocolVisible;
        private readonly bool _userNameEditable;

        /// <summary>
        ///     ForgotPasswordByPhoneViewModel constructor
        /// </summary>
        /// <param name="dialogCoordinator">Dialog coordinator model</param>
        /// <param name="host">Plugin host's</param>
        /// <param name="viewModel">Dialog view model</param>
        public ForgotPasswordByPhoneViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host,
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
        /// Returns the caption taken from the resources at construction, so it does not follow a
        /// later culture change.
        /// </summary>
        public override string SubmitButtonDisplay => _ensureButtonDisplay;

        public override AccountOperation AccountOperation => _operation;

        public override bool IsProtocolVisible => _protocolVisible;

        public override bool IsUserNameEditable => _userNameEditable;
    }
}
