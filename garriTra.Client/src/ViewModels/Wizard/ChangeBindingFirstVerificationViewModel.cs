/*
 * Gives the shared first verification step its two request paths, one for requesting a code and
 * one for validating it.
 */
using garriTra.Models.Plugin;
using garriTra.Controls.Models;

namespace garriTra.Client.ViewModels.Wizard
{
    public class ChangeBindingFirstVerificationViewModel : FirstVerificationViewModel
    {
        public ChangeBindingFirstVerificationViewModel(IMetroDialogModel viewModel) : base(viewModel, "/user/bind/old/code", "user/bind/old")
        {
        }
    }
}
