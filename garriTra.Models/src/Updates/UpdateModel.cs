using Newtonsoft.Json;

namespace garriTra.Models.Updates
{
    /// <summary>
    /// Update Model
    /// </summary>
    public class UpdateModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateModel"/> class.
        /// </summary>
        /// <param name="client">The client.</param>
        [JsonConstructor]
        public UpdateModel(ClientUpdateModel client)
        {
            // Client stays null when the JSON has no "client" property, so callers must check it
            // before calling HasNewVersion.
            Client = client;
        }

        /// <summary>
        /// Gets the client.
        /// </summary>
        /// <value>
        /// The client.
        /// </value>
        public ClientUpdateModel Client { get; }
    }
}
