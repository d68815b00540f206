namespace garriTra.Models.Config
{
    /// <summary>
    /// Requests the configuration from PreApp.
    /// </summary>
    public class ConfigRequestModel
    {
        /// <summary>
        /// Gets or sets the Config in JSON format string.
        /// </summary>
        public string Config { get; set; }
        /// <summary>
        /// Gets or sets from which side the message is sent.
        /// </summary>
        public string From { get; set; }
    }
}
