/*
 * Hands the shared first verification step its two password paths, one for requesting a code and
 * one for validating the entered code.
 */
using garriTra.Models.Plugin;
using garriTra.Controls.Models;

namespace garriTra.Client.ViewModels.Wizard
{
    public class ChangePasswordFirstVerificationViewModel : FirstVerificationViewModel
    {
        public ChangePasswordFirstVerificationViewModel(IMetroDialogModel viewModel) : base(viewModel, "/user/password/code", "user/password")
        {
        }
    }
}
