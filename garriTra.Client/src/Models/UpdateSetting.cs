/*
 * Holds the chosen update level. The parameterless constructor defaults it to Standard, while
 * Json.NET uses the annotated constructor.
 */
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models
{
    public class UpdateSetting
    {
        public UpdateSetting() : this(UpdateLevel.Standard)
        {
        }

        [JsonConstructor]
        public UpdateSetting(UpdateLevel updateLevel)
        {
            UpdateLevel = updateLevel;
        }

        public UpdateLevel UpdateLevel { get; }
    }
}
