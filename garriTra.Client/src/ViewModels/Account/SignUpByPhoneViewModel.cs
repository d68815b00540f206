using MahApps.Metro.Controls.Dialogs;
using garriTra.Client.Properties;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;
using garriTra.Client.Models;
using garriTra.Models.User.Account;

namespace garriTra.Client.ViewModels.Account
{
    /// <summary>
    ///     Phone sign up view model
    /// </summary>
    public class SignUpByPhoneViewModel : PhoneValidationViewModel
    {
        /// <summary>
        /// Same settings as SignUpByEmailViewModel. The base class supplies the phone hint, the
        /// phone type and the area codes.
        /// </summary>
        private readonly AccountOperation _accountOperation;
        /// <summary>
        /// The caption is read from the resources once, in the constructor.
        /// </summary>
        private readonly string _signUpButtonDisplay;
        /// <summary>
        /// True so the terms appear alongside the phone sign-up form.
        /// </summary>
        private readonly bool _protocolVisible;
        private readonly bool _userNameEditable;

        /// <summary>
        ///     SignUpByPhoneViewModel constructor
        /// </summary>
        /// <param name="dialogCoordinator">Dialog coordinator model</param>
        /// <param name="host">Plugin host's</param>
        /// <param name="viewModel">Dialog view model</param>
        public SignUpByPhoneViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host,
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
        /// The constructor leaves the operation field unassigned, so this returns the field's
        /// initial value.
        /// </summary>
        public override AccountOperation AccountOperation => _accountOperation;

        public override string SubmitButtonDisplay => _signUpButtonDisplay;

        public override bool IsProtocolVisible => _protocolVisible;

        public override bool IsUserNameEditable => _userNameEditable;
    }
}
