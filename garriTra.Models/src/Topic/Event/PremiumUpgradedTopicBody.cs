/*
 * Event body preset to BodyEvent.UserPremiumUpgraded, carrying the new product status and its
 * expiration.
 */
using System;
using garriTra.Models.Store;

namespace garriTra.Models.Topic.Event
{
    public class PremiumUpgradedTopicBody : NormalEventTopicBody
    {
        public override BodyEvent Event { get; set; } = BodyEvent.UserPremiumUpgraded;
        public ProductOwnedStatus ProStatus { get; set; }
        public DateTime ProExpiration { get; set; }
    }
}
