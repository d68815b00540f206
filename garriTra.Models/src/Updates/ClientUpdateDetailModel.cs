using Newtonsoft.Json;
using System;
using garriTra.Models.Converters;

namespace garriTra.Models.Updates
{
    /// <summary>
    /// Client Update Detail Model
    /// </summary>
    public class ClientUpdateDetailModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientUpdateDetailModel"/> class.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="version">The version.</param>
        /// <param name="description">The description.</param>
        /// <param name="updateDateTime">The update date time.</param>
        /// <param name="enhancements">The enhancements.</param>
        /// <param name="bugs">The bugs.</param>
        [JsonConstructor]
        public ClientUpdateDetailModel(string title,
            string version,
            string description,
            DateTime updateDateTime,
            string[] enhancements,
            string[] bugs)
        {
            // Json.NET matches these parameters to JSON properties by name, ignoring case, so
            // renaming a parameter silently leaves that property at its default.
            Title = title;
            Version = version;
            Description = description;
            // The timestamp converter is attached to the property, and Json.NET uses it for the
            // matching constructor parameter as well.
            UpdateDateTime = updateDateTime;
            // Missing arrays arrive as null rather than empty, so callers enumerating Enhancements
            // or Bugs must check for null.
            Enhancements = enhancements;
            Bugs = bugs;
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public string Version { get; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; }

        /// <summary>
        /// Gets the update date time.
        /// </summary>
        /// <value>
        /// The update date time.
        /// </value>
        [JsonConverter(typeof(TimeStampToDateTimeConverter))]
        public DateTime UpdateDateTime { get; }

        /// <summary>
        /// Gets the enhancements.
        /// </summary>
        /// <value>
        /// The enhancements.
        /// </value>
        public string[] Enhancements { get; }

        /// <summary>
        /// Gets the bugs.
        /// </summary>
        /// <value>
        /// The bugs.
        /// </value>
        public string[] Bugs { get; }
    }
}
