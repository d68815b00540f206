/*
 * Configures the shared change-binding flyout for phone numbers by supplying AccountType.Phone,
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
    public class ChangeBindingByPhoneViewModel : ChangeBindingViewModel
    {
        public ChangeBindingByPhoneViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
            //
            // Initialize
            //
            Header = Resources.Binding_ChangePhone;
        }

        /// <summary>
        /// Sent with both verification requests and the final change, and formatted into the prompt
        /// text, so "Phone" would appear there.
        /// </summary>
        public override AccountType AccountType
        {
            get { return AccountType.Phone; }
        }

        public override string OldUserNameWatermark
        {
            get { return Resources.Binding_OldPhoneWatermark; }
        }

        public override string NewUserNameWatermark
        {
            get { return Resources.Binding_NewPhoneWatermark; }
        }
    }
}
