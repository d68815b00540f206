using Newtonsoft.Json;

namespace garriTra.Models.Topic.Event
{
    /// <summary>
    /// Normal Event Topic Body
    /// </summary>
    /// <seealso cref="INormalEventTopicBody" />
    public class NormalEventTopicBody : INormalEventTopicBody
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NormalEventTopicBody"/> class.
        /// </summary>
        /// <param name="event">The event.</param>
        [JsonConstructor]
        public NormalEventTopicBody(BodyEvent @event)
        {
            // The parameter is written @event because event is a C# keyword; Json.NET still
            // matches it to the JSON property "event".
            Event = @event;
        }

        protected NormalEventTopicBody()
        {
        }

        /// <summary>
        /// The body event.
        /// </summary>
        public virtual BodyEvent Event { get; set; }
    }

    public class UserLoggedInTopicBody : INormalEventTopicBody
    {
        [JsonConstructor]
        public UserLoggedInTopicBody(string code, string state)
        {
            // This constructor has no event parameter, so Event is always null for this type and
            // only Code and State come from JSON.
            Code = code;
            State = state;
        }

        public string Code { get; }

        public string State { get; }
        public BodyEvent Event { get; }
    }
}
