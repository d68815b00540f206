/*
 * Immutable update preference holding a single update level.
 */
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Settings
{
    public class UpdateSetting
    {
        /// <summary>
        /// Without arguments the level defaults to Release. The JSON reader uses the marked
        /// constructor instead.
        /// </summary>
        public UpdateSetting()
            : this(UpdateLevel.Release)
        {
        }

        [JsonConstructor]
        public UpdateSetting(UpdateLevel updateLevel)
        {
            UpdateLevel = updateLevel;
        }

        public UpdateLevel UpdateLevel
        {
            get;
        }
    }
}
