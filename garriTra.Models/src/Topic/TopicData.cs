using Newtonsoft.Json;

namespace garriTra.Models.Topic
{
    /// <summary>
    /// Topic Data
    /// </summary>
    public class TopicData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TopicData"/> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="body">The body.</param>
        /// <param name="next">The next.</param>
        [JsonConstructor]
        public TopicData(string id, string body, int next)
        {
            // Next is an int constructor parameter, so a JSON "next" that is missing becomes 0.
            // Zero cannot be told apart from an explicit zero.
            Id = id;
            Body = body;
            Next = next;
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Id { get; }

        /// <summary>
        /// Gets the body.
        /// </summary>
        /// <value>
        /// The body.
        /// </value>
        public string Body { get; }

        /// <summary>
        /// Gets the next.
        /// </summary>
        /// <value>
        /// The next.
        /// </value>
        public int Next { get; }
    }
}
