/*
 * Holds the export width and the Explorer flag as a read-only pair; the parameterless constructor
 * gives 1024 and true, and Json.NET fills stored values through the marked constructor.
 */
#region

using Newtonsoft.Json;

#endregion

namespace garriTra.Plugins.ExportImages.Models
{
    public class UserSettings
    {
        #region CTor

        public UserSettings()
        {
            IsOpenExploreAfterDone = true;
            ImageWidth = 1024;
        }

        [JsonConstructor]
        public UserSettings(int imageWidth, bool isOpenExploreAfterDone)
        {
            ImageWidth = imageWidth;
            IsOpenExploreAfterDone = isOpenExploreAfterDone;
        }

        #endregion

        #region Properties

        public int ImageWidth { get; }

        public bool IsOpenExploreAfterDone { get; }

        #endregion
    }
}
