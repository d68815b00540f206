/*
 * Immutable response holding the user and privacy protocol strings. Newtonsoft.Json fills them by
 * parameter name through JsonConstructor, so the privacy-first parameter order does not affect
 * deserialization.
 */
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class SignUpProtocolsModel
    {
        private readonly string userProtocol = default;
        private readonly string privacyProtocol = default;


        [JsonConstructor]
        public SignUpProtocolsModel(string privacyProtocol, string userProtocol)
        {
            this.privacyProtocol = privacyProtocol;
            this.userProtocol = userProtocol;
        }

        public string UserProtocol => userProtocol;

        public string PrivacyProtocol => privacyProtocol;
    }
}
