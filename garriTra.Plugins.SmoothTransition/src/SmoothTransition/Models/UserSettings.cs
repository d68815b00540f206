/*
 * Holds the accelerate, decelerate and duration values that the dialog stores as a JSON setting;
 * they cannot be changed after construction. The parameterless constructor gives defaults of 0.5,
 * 0.5 and 2.
 */
using System.Runtime.Versioning;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace garriTra.Plugins.SmoothTransition.Models
{
    public class UserSettings
    {
        /// <summary>
        /// Json.NET uses this constructor when reading the setting, matching parameters to property
        /// names.
        /// </summary>
        [JsonConstructor]
        public UserSettings(float accelerate, float decelerate, float duration)
        {
            Accelerate = accelerate;
            Decelerate = decelerate;
            Duration = duration;
        }

        public UserSettings()
        {
            Accelerate = 0.5f;
            Decelerate = 0.5f;
            Duration = 2f;
        }

        public float Accelerate { get; }

        public float Decelerate { get; }

        public float Duration { get; }
    }
}
