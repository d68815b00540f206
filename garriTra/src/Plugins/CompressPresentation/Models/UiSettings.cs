/*
 * Bundles the user and compression settings for serialization through both DataContract and
 * Json.NET, replacing null arguments with defaults at construction.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace garriTra.Plugins.CompressPresentation.Models
{
    [DataContract]
    public class UiSettings
    {
        private UserSettings userSettings;
        private CompressPresentationSettings compressPresentationSettings;

        /// <summary>
        /// Passing two nulls makes both properties start from their defaults.
        /// </summary>
        public UiSettings() : this(null, null) { }

        [JsonConstructor]
        public UiSettings(UserSettings userSettings, CompressPresentationSettings compressPresentationSettings)
        {
            // With nulls, this gives compression off and an image quality of 80.
            this.UserSettings = userSettings ?? new UserSettings(null, null);
            this.CompressPresentationSettings = compressPresentationSettings ?? new CompressPresentationSettings();
        }

        [DataMember]
        public UserSettings UserSettings { get => userSettings; set => userSettings = value; }
        [DataMember]
        public CompressPresentationSettings CompressPresentationSettings { get => compressPresentationSettings; set => compressPresentationSettings = value; }
    }
}
