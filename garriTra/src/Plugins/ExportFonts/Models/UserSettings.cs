/*
 * Holds one read-only boolean option, true by default and restored from JSON through the annotated
 * constructor.
 */
namespace garriTra.Plugins.ExportFonts.Models
{
    using Newtonsoft.Json;

    public class UserSettings
    {
        /// <summary>
        /// Settings module (registry key) of the font export.
        /// </summary>
        public const string ExportFontsSettingFile = "ExportFonts";

        private readonly bool isOpenExploreAfterDone;

        public UserSettings()
        {
            isOpenExploreAfterDone = true;
        }

        /// <summary>
        /// Json.NET calls this constructor, matching the parameter to the serialized
        /// IsOpenExploreAfterDone property case-insensitively, since the value has no setter.
        /// </summary>
        [JsonConstructor]
        public UserSettings(bool isOpenExploreAfterDone)
        {
            this.isOpenExploreAfterDone = isOpenExploreAfterDone;
        }

        public bool IsOpenExploreAfterDone => isOpenExploreAfterDone;
    }
}
