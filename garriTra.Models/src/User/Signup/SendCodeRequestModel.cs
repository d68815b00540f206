/*
 * An immutable request body that sends only the user name under "username".
 */
using Newtonsoft.Json;

namespace garriTra.Models.User.Signup
{
    public class SendCodeRequestModel
    {
        public SendCodeRequestModel(string userName)
        {
            this.UserName = userName;
        }

        [JsonProperty("username")]
        public string UserName { get; }
    }
}
