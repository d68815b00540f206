/*
 * Immutable sign-in body with an account name and a password; JsonConstructor lets Newtonsoft.Json
 * fill the readonly fields from matching parameter names.
 */
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Request.Body
{
    public class SignInModel
    {
        private readonly string accountName = default;
        private readonly string password = default;


        [JsonConstructor]
        public SignInModel(string accountName, string password)
        {
            this.accountName = accountName;
            this.password = password;
        }

        public string AccountName => accountName;

        public string Password => password;
    }
}
