/*
 * Carries the fields for creating a new binding: user name, code, a password with its
 * confirmation, and whether the protocol was agreed.
 */
using Newtonsoft.Json;

namespace garriTra.Models.User.Account
{
    public class NewBindingModel
    {
        /// <summary>
        /// Stores the arguments without checking that the two passwords match or that the agreement
        /// flag is true.
        /// </summary>
        public NewBindingModel(string userName, string code, string password, string confirmPassword,
            bool isProtocolAgreed)
        {
            this.Code = code;
            this.UserName = userName;
            this.Password = password;
            this.ConfirmPassword = confirmPassword;
            this.IsProtocolAgreed = isProtocolAgreed;
        }

        /// <summary>
        /// Only the user name gets a custom JSON key.
        /// </summary>
        [JsonProperty("username")]
        public string UserName { get; private set; }

        public string Code { get; private set; }
        public string Password { get; private set; }
        public string ConfirmPassword { get; private set; }
        public bool IsProtocolAgreed { get; private set; }
    }
}
