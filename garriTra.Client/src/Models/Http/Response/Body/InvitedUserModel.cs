/*
 * A read-only record of one invited user, holding a username, an invitation time and a status
 * string, built by Newtonsoft.Json through its constructor.
 */
using System;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class InvitedUserModel : IInvitedUser
    {
        [JsonConstructor]
        public InvitedUserModel(
            string username,
            DateTime invitedTime,
            string status)
        {
            this.username = username;
            this.invitedTime = invitedTime;
            this.status = status;
        }

        private readonly string username;
        private readonly DateTime invitedTime;
        private readonly string status;
        public string Username
        {
            get { return username; }
        }

        /// <summary>
        /// The converter on this property also governs the same-named invitedTime constructor
        /// parameter, so TimestampDateTimeConverter produces the DateTime instead of the default
        /// date parsing.
        /// </summary>
        [JsonConverter(typeof(garriTra.Models.Converters.TimestampDateTimeConverter))]
        public DateTime InvitedTime
        {
            get { return invitedTime; }
        }

        public string Status
        {
            get { return status; }
        }
    }
}
