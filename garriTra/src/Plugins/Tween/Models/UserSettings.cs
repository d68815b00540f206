/*
 * Holds tween settings read from JSON, using a default for any missing value.
 */
using Newtonsoft.Json;

namespace garriTra.Plugins.Tween.Models
{
    public class UserSettings
    {
        /// <summary>
        /// A property absent from the JSON arrives as null and gets its default here.
        /// </summary>
        [JsonConstructor]
        public UserSettings(bool? isAdvancedMode = null, int? tweensCount = null, bool? isAddAnimations = null, double? animationDuration = null)
        {
            IsAdvancedMode = isAdvancedMode ?? false;
            TweensCount = tweensCount ?? 10;
            IsAddAnimations = isAddAnimations ?? true;
            AnimationDuration = animationDuration ?? .01;
        }

        public bool IsAdvancedMode { get; }

        public int TweensCount { get; }

        public bool IsAddAnimations { get; }

        public double AnimationDuration { get; }
    }
}
