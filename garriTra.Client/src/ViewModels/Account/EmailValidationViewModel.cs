using MahApps.Metro.Controls.Dialogs;
using garriTra.Client.Properties;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;
using garriTra.Models.User.Login;

namespace garriTra.Client.ViewModels.Account
{
    /// <summary>
    ///     Email switch view model base
    /// </summary>
    public abstract class EmailValidationViewModel : AccountValidationViewModel
    {
        /// <summary>
        /// Both fields are set once in the constructor and never change afterwards, so every
        /// email-based dialog reports the same account type and hint for its whole lifetime.
        /// </summary>
        private readonly AccountType _accountType;
        private readonly string _watermark;

        /// <summary>
        ///     EmailValidationViewModel constructor
        /// </summary>
        /// <param name="dialogCoordinator">Dialog coordinator model</param>
        /// <param name="host">Plugin host's</param>
        /// <param name="viewModel">Dialog view model</param>
        protected EmailValidationViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host,
            IMetroDialogModel viewModel) : base(dialogCoordinator, host, viewModel)
        {
            // Initialize account type
            _accountType = AccountType.Email;

            // Initialize watermark
            _watermark = Resources.EmailWatermark;
        }

        /// <summary>
        /// Fixed to AccountType.Email for this subtree; subclasses vary only the operation, button
        /// caption, terms visibility and editability.
        /// </summary>
        public override AccountType AccountType => _accountType;

        /// <summary>
        ///     User name watermark
        /// </summary>
        public override string UserNameWatermark => _watermark;
    }
}
