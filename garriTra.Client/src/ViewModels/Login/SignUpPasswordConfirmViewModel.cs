/*
 * Sign-up password step whose success result comes from the client's ValidateSignUpPasswords call
 * on the two entered passwords.
 */
using System.Threading.Tasks;
using garriTra.Client.Helpers;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;

namespace garriTra.Client.ViewModels.Login
{
    public class SignUpPasswordConfirmViewModel : PasswordConfirmationViewModel
    {
        public SignUpPasswordConfirmViewModel(IMetroDialogModel viewModel) : base(viewModel)
        {
        }

        public override async Task<CommonSuccessModel> GetSuccessMessage()
        {
            // Reads Password from both boxes, so both Loaded commands must already have run.
            return await Client.ValidateSignUpPasswords(FirstPasswordBox.Password, ConfirmPasswordBox.Password);
        }
    }
}
