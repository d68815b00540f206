/*
 * Immutable IUserToken that holds one session id string, filled by Newtonsoft.Json from the field
 * matching the sessionId parameter.
 */
using System;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class UserTokenModel : IUserToken
    {

        private readonly String _sessionId;

        [JsonConstructor]
        public UserTokenModel(string sessionId)
        {
            this._sessionId = sessionId;
        }

        public string SessionId => this._sessionId;

    }

}
