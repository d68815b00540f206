using Newtonsoft.Json;

using garriTra.Models.Helpers;

namespace garriTra.Models.Topic
{
    /// <summary>
    /// Topic Content
    /// </summary>
    public class TopicContent
    {
        /// <summary>
        /// Gets or sets the body.
        /// </summary>
        /// <value>
        /// The body.
        /// </value>
        public object Body { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public TopicType Type { get; set; }

        /// <summary>
        /// Gets or sets the time.
        /// </summary>
        /// <value>
        /// The time.
        /// </value>
        public long Time { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TopicContent"/> is receipt.
        /// </summary>
        /// <value>
        ///   <c>true</c> if receipt; otherwise, <c>false</c>.
        /// </value>
        public bool Receipt { get; set; }

        /// <summary>
        /// Gets or sets the ticket.
        /// </summary>
        /// <value>
        /// The ticket.
        /// </value>
        public string Ticket { get; set; }

        /// <summary>
        /// Returns a to topic content from string.
        /// </summary>
        /// <param name="encodedBase64String">The encodedbase64 string.</param>
        /// <returns></returns>
        public static TopicContent FromString(string encodedBase64String)
        {
            // Input that decodes to null, empty or whitespace gives null rather than an exception,
            // so callers must handle a null result.
            var value = Base64StringHelper.Decode(encodedBase64String);
            return string.IsNullOrWhiteSpace(value)
                ? null
                : JsonHelper.Deserialize<TopicContent>(value);
        }

        /// <summary>
        /// To the base64 string.
        /// </summary>
        /// <returns></returns>
        public string ToBase64String()
        {
            // Encodes the JSON form so that FromString can read the result back into a TopicContent.
            return Base64StringHelper.Encode(JsonHelper.Serialize(this));
        }
    }
}
