/*
 * Immutable record read from JSON that pairs a user id with a portal and an expiration time.
 */
using garriTra.Client.Models.Http.Response.Body;
using Newtonsoft.Json;
using System;

namespace garriTra.Client.Models.Settings
{
    public class LocalPortalSetting
    {
        [JsonConstructor]
        public LocalPortalSetting(string userId, PortalModel portal, DateTime expiration)
        {
            UserId = userId;
            Portal = portal;
            // The expiration is only stored here; nothing in this type compares it with the clock.
            Expiration = expiration;
        }

        public string UserId { get; }

        public PortalModel Portal { get; }

        public DateTime Expiration { get; }
    }
}
