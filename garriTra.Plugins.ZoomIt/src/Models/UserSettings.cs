/*
 * Holds one immutable user preference, DoNotShowNextTime, which Json.NET fills through the
 * constructor marked for it.
 */
using Newtonsoft.Json;

namespace garriTra.Plugins.ZoomIt.Models
{
    public class UserSettings
    {
        public UserSettings()
        { }

        [JsonConstructor]
        public UserSettings(bool doNotShowNextTime)
        {
            DoNotShowNextTime = doNotShowNextTime;
        }

        public bool DoNotShowNextTime { get; }
    }
}
