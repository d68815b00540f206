/*
 * Wraps a single UserModel under UserInfo, built by Json.NET through the marked constructor.
 */
using Newtonsoft.Json;

namespace garriTra.Models.User.Info
{
    public class UserInfoResponseModel
    {
        [JsonConstructor]
        public UserInfoResponseModel(UserModel userInfo)
        {
            this.UserInfo = userInfo;
        }

        public UserModel UserInfo { get; private set; }
    }
}
