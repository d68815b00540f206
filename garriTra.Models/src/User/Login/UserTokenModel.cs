/*
 * An immutable session pair, built by Json.NET from the sessionId and sessionToken keys.
 */
using Newtonsoft.Json;

namespace garriTra.Models.User.Login
{
    public class UserTokenModel
    {
        private readonly string _token;

        /// <summary>
        /// Holds the value passed as sessionId and returned by SessionId.
        /// </summary>
        private readonly string _userId;

        [JsonConstructor]
        public UserTokenModel(string sessionId, string sessionToken)
        {
            _userId = sessionId;
            _token = sessionToken;
        }

        public string SessionId => _userId;

        public string SessionToken => _token;
    }
}
