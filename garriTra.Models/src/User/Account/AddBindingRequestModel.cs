/*
 * Carries a user name and a code for adding a binding; it derives from MvvmLight's ViewModelBase
 * but raises no change notifications itself.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace garriTra.Models.User.Account
{
    public class AddBindingRequestModel : ViewModelBase
    {
        public AddBindingRequestModel(string userName, string code)
        {
            this.UserName = userName;
            this.Code = code;
        }

        /// <summary>
        /// Serialized under the lowercase key "username" instead of the property name.
        /// </summary>
        [JsonProperty("username")]
        public string UserName { get; private set; }

        public string Code { get; private set; }
    }
}
