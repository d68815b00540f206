namespace garriTra.Models.Topic
{
    /// <summary>
    /// Topic
    /// </summary>
    public class Topic
    {
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public TopicMessageType Type { get; set; }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        public TopicData Data { get; set; }
    }
}
