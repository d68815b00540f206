/*
 * Carries Code and State, both of which are set only through a constructor.
 */
using Newtonsoft.Json;

namespace garriTra.Models.Topic.Event
{
    public class UserLoginedTopicBody : INormalEventTopicBody
    {
        public UserLoginedTopicBody()
        {
        }

        /// <summary>
        /// Newtonsoft.Json calls this constructor when deserialising and matches code and state by
        /// name, because the properties have no setters.
        /// </summary>
        [JsonConstructor]
        public UserLoginedTopicBody(string code, string state)
        {
            Code = code;
            State = state;
        }

        public string Code { get; }

        public string State { get; }

        public BodyEvent Event { get; }
    }
}
