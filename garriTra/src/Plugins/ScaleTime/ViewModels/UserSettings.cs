/*
 * Immutable settings holding a single ratio; Json.NET rebuilds it through the marked constructor
 * because the property has no setter.
 */
using Newtonsoft.Json;

namespace garriTra.Plugins.ScaleTime.ViewModels
{
    public class UserSettings
    {
        private readonly double scaleRatio;

        /// <summary>
        /// Without serialized data the ratio is 1.
        /// </summary>
        public UserSettings()
        {
            this.scaleRatio = 1d;
        }

        [JsonConstructor]
        public UserSettings(double scaleRatio)
        {
            this.scaleRatio = scaleRatio;
        }

        public double ScaleRatio { get => scaleRatio; }
    }
}
