/*
 * Configures the shared change-binding flyout for email addresses by supplying AccountType.Email,
 * the header and both watermark texts. The base class passes AccountType into every send-code and
 * change-binding call.
 */
using System.Windows;
using garriTra.Client.Properties;
using garriTra.Controls.Models;
using garriTra.Models.Plugin;
using garriTra.Models.User.Login;
using MahApps.Metro.Controls.Dialogs;

namespace garriTra.Client.ViewModels.Account
{
    public class ChangeBindingByEmailViewModel : ChangeBindingViewModel
    {
        public ChangeBindingByEmailViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
            //
            // Initialize
            //
            Header = Resources.Binding_ChangeEmail;
        }

        /// <summary>
        /// Sent with both verification requests and the final change, and formatted into the prompt
        /// text, so "Email" would appear there.
        /// </summary>
        public override AccountType AccountType
        {
            get { return AccountType.Email; }
        }

        public override string OldUserNameWatermark
        {
            get { return Resources.Binding_OldEmailWatermark; }
        }

        public override string NewUserNameWatermark
        {
            get { return Resources.Binding_NewEmailWatermark; }
        }
    }
}
