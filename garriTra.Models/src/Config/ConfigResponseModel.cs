using GalaSoft.MvvmLight;
using System;

namespace garriTra.Models.Config
{
    /// <summary>
    /// Receives the configuration from PreApp.
    /// </summary>
    /// <seealso cref="ViewModelBase" />
    public class ConfigResponseModel : ViewModelBase
    {
        /// <summary>
        /// Gets or sets the time that the configuration is sent.
        /// </summary>
        public DateTime Time { get; set; }
        /// <summary>
        /// Gets the Config in JSON format string.
        /// </summary>
        public string Config { get; set; }
        /// <summary>
        /// Gets or sets from which side the message is sent.
        /// </summary>
        public string From { get; set; }
    }
}
