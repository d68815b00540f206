/*
 * Carries a user name and two codes for changing a binding, all fixed at construction.
 */
using Newtonsoft.Json;

namespace garriTra.Models.User.Account
{
    public class ChangeBindingRequestModel
    {
        public ChangeBindingRequestModel(string userName, string code1, string code2)
        {
            this.Code1 = code1;
            this.Code2 = code2;
            this.UserName = userName;
        }

        /// <summary>
        /// Only this property is renamed in JSON; Code1 and Code2 keep their property names as
        /// keys.
        /// </summary>
        [JsonProperty("username")]
        public string UserName { get; private set; }

        public string Code1 { get; private set; }
        public string Code2 { get; private set; }
    }
}
