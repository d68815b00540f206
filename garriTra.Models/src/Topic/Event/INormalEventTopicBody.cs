/*
 * A topic message body that exposes only its read-only BodyEvent.
 */
namespace garriTra.Models.Topic.Event
{
    public interface INormalEventTopicBody
    {
        BodyEvent Event { get; }
    }
}
