using Newtonsoft.Json;

namespace garriTra.Plugins.ExportReadonlyPres.Models
{
    /// <summary>
    /// The choice kept between sessions: whether the folder of the exported copy is opened.
    /// </summary>
    public class UserSettings
    {
        [JsonConstructor]
        public UserSettings(bool isOpenExploreAfterDone)
        {
            IsOpenExploreAfterDone = isOpenExploreAfterDone;
        }

        public bool IsOpenExploreAfterDone { get; }
    }
}
