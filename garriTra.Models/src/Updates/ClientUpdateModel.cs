using System;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace garriTra.Models.Updates
{
    /// <summary>
    /// Client Update Model
    /// </summary>
    public class ClientUpdateModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientUpdateModel"/> class.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="version">The version.</param>
        /// <param name="description">The description.</param>
        /// <param name="details">The details.</param>
        /// <param name="downloadUrl">The download URL.</param>
        /// <param name="md5">The md5.</param>
        [JsonConstructor]
        public ClientUpdateModel(string title,
            string version,
            string description,
            ObservableCollection<ClientUpdateDetailModel> details,
            string downloadUrl,
            string md5)
        {
            // Every member is read-only and set only here, so an instance never changes after
            // deserialization.
            Title = title;
            Version = version;
            Description = description;
            // Details is null when the JSON has no details entry.
            Details = details;
            DownloadUrl = downloadUrl;
            // Md5 is stored exactly as received; this class does no check of its format.
            Md5 = md5;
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
        /// Gets the details.
        /// </summary>
        /// <value>
        /// The details.
        /// </value>
        public ObservableCollection<ClientUpdateDetailModel> Details { get; }

        /// <summary>
        /// Gets the download URL.
        /// </summary>
        /// <value>
        /// The download URL.
        /// </value>
        public string DownloadUrl { get; }

        /// <summary>
        /// Gets the md5.
        /// </summary>
        /// <value>
        /// The md5.
        /// </value>
        public string Md5 { get; }

        /// <summary>
        /// Determines whether [has new version] [the specified product version].
        /// </summary>
        /// <param name="productVersion">The product version.</param>
        /// <returns></returns>
        public bool HasNewVersion(Version productVersion)
        {
            return System.Version.TryParse(Version, out Version version)
               && version.CompareTo(productVersion) > 0;
        }
    }
}
