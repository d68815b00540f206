/*
 * Three dialog view models share PasswordConfirmationViewModel and differ only in
 * GetSuccessMessage, which hands the base class's Client and the text of its two password boxes to
 * one ClientHelper routine and returns that routine's CommonSuccessModel unchanged.
 */
using garriTra.Client.Helpers;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Controls.Models;
using garriTra.Models.Plugin;
using System.Net.Http;
using System.Threading.Tasks;

namespace garriTra.Client.ViewModels.Login
{
    public class ForgetPasswordConfirmViewModel : PasswordConfirmationViewModel
    {
        public ForgetPasswordConfirmViewModel(IMetroDialogModel viewModel) : base(viewModel) { }

        public override async Task<CommonSuccessModel> GetSuccessMessage()
        {
            // Both entries go to the helper as typed; comparing or checking them is left to
            // ValidatePasswords.
            return await ClientHelper.ValidatePasswords(this.Client, FirstPasswordBox.Password, ConfirmPasswordBox.Password);
        }
    }



    public class ChangePasswordConfirmViewModel : PasswordConfirmationViewModel
    {
        public ChangePasswordConfirmViewModel(IMetroDialogModel viewModel) : base(viewModel) { }

        public override async Task<CommonSuccessModel> GetSuccessMessage()
        {
            // Same inputs as the forget-password variant, but routed through ValidateUserPasswords
            // instead.
            return await ClientHelper.ValidateUserPasswords(this.Client, FirstPasswordBox.Password, ConfirmPasswordBox.Password);
        }
    }



    public class BindingPasswordConfirmationViewModel : PasswordConfirmationViewModel
    {
        public BindingPasswordConfirmationViewModel(IMetroDialogModel viewModel) : base(viewModel) { }


        public override async Task<CommonSuccessModel> GetSuccessMessage()
        {
            // Uses ValidateUserBindingPasswords; any exception from the awaited call propagates to
            // the caller.
            return await ClientHelper.ValidateUserBindingPasswords(this.Client, FirstPasswordBox.Password, ConfirmPasswordBox.Password);
        }
    }
}
