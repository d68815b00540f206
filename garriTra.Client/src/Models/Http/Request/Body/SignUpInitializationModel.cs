/*
 * Sign-up request body that passes account name, captcha and token to its base and keeps an
 * agreement flag.
 */
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Request.Body
{
    public class SignUpInitializationModel : UserInitializationModel
    {
        public SignUpInitializationModel(string accountName, string captcha, string token, int isAgreedProtocol) : base(accountName, captcha, token)
        {
            IsAgreedProtocol = isAgreedProtocol;
        }

        /// <summary>
        /// Kept as the int the caller passes, with no range check.
        /// </summary>
        public int IsAgreedProtocol { get; }

    }
}
