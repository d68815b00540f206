/*
 * Immutable image width setting; the parameterless constructor uses 1024.
 */
using Newtonsoft.Json;

namespace garriTra.Plugins.ExportImages.ViewModels
{
    public class UserSettings
    {
        public UserSettings()
        {
            ImageWidth = DEFAULT_WIDTH;
        }
        /// <summary>
        /// Json.NET deserializes through this constructor, since the width has no setter.
        /// </summary>
        [JsonConstructor]
        public UserSettings(int imageWidth)
        {
            ImageWidth = imageWidth;
        }

        public int ImageWidth { get; }

        private const int DEFAULT_WIDTH = 1024;
    }
}
