using Newtonsoft.Json;

namespace garriTra.Plugins.UniformParagraph.Models
{
    /// <summary>
    /// The last line spacing and the spaces before and after paragraphs.
    /// </summary>
    public class UserSettings
    {
        [JsonConstructor]
        public UserSettings(double? spaceWithin = null, double? spBfVal = null, double? spAfVal = null)
        {
            // Missing values fall back to single line spacing and no space around paragraphs.
            SpaceWithin = spaceWithin ?? 1d;
            SpBfVal = spBfVal ?? 0d;
            SpAfVal = spAfVal ?? 0d;
        }

        public double SpaceWithin { get; }

        public double SpBfVal { get; }

        public double SpAfVal { get; }
    }
}
