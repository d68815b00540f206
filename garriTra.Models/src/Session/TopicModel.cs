using Newtonsoft.Json;
namespace garriTra.Models.Session
{
    /// <summary>
    /// The topic model for users to subscribe (join) their room.
    /// </summary>
    public class TopicModel
    {
        /// <summary>
        /// The topic string.
        /// </summary>
        public string Topic { get; }
        /// <summary>
        /// The token string.
        /// </summary>
        public string Token { get; }
        /// <summary>
        /// Initializes a new instance of the <see cref="TopicModel"/> class.
        /// </summary>
        /// <param name="topic">The topic string.</param>
        /// <param name="token">The token string.</param>
        [JsonConstructor]
        public TopicModel(string topic, string token)
        {
            // Both values are stored as given, with no null checks. The JsonConstructor attribute
            // lets Json.NET fill these getter-only properties through this constructor.
            Topic = topic;
            Token = token;
        }
    }
}
