/*
 * Event body with Code and State; Event keeps BodyEvent's default value until set.
 */
namespace garriTra.Models.Topic.Event
{
    public class UserLoginCodeTopicBody : NormalEventTopicBody
    {
        public string Code { get; set; }
        public string State { get; set; }
        public override BodyEvent Event { get; set; }
    }
}
