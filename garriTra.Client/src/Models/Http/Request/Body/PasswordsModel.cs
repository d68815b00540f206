/*
 * Immutable request body holding a password and its confirmation; the constructor stores both as
 * given and does not compare them.
 */
namespace garriTra.Client.Models.Http.Request.Body
{
    public class PasswordsModel
    {
        private readonly string password;
        private readonly string passwordConfirmed;


        public PasswordsModel(string password, string passwordConfirmed)
        {
            this.password = password;
            this.passwordConfirmed = passwordConfirmed;
        }

        public string Password => password;

        public string PasswordConfirmed => passwordConfirmed;
    }
}
