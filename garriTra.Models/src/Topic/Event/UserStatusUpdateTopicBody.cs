/*
 * Event body with no data of its own, preset to BodyEvent.UserStatusUpdated.
 */
namespace garriTra.Models.Topic.Event
{
    public class UserStatusUpdateTopicBody : NormalEventTopicBody
    {
        public override BodyEvent Event { get; set; } = BodyEvent.UserStatusUpdated;
    }
}
