/*
 * An immutable login request holding a user name, password, type and source. It sends no change
 * notifications.
 */
using Newtonsoft.Json;

namespace garriTra.Models.User.Login
{
    public class LoginModel
    {
        private readonly string _password;

        private readonly UserSource _source;

        private readonly UserType _type;

        private readonly string _userName;

        /// <summary>
        /// Source is Client unless the caller passes another value.
        /// </summary>
        public LoginModel(string userName, string password, UserType type, UserSource source = UserSource.Client)
        {
            _userName = userName;
            _password = password;
            _source = source;
            _type = type;
        }

        /// <summary>
        /// Only the user name is renamed in JSON; the other properties keep their own names.
        /// </summary>
        [JsonProperty("username")]
        public string UserName => _userName;

        public string Password => _password;

        public UserSource Source => _source;

        public UserType Type => _type;
    }
}
