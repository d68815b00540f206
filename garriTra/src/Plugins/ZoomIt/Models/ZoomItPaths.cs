using System;
using System.IO;

namespace garriTra.Plugins.ZoomIt.Models
{
    /// <summary>
    /// Where the add-in keeps its copy of ZoomIt and the choices of the ZoomIt guide.
    /// </summary>
    public static class ZoomItPaths
    {
        /// <summary>
        /// Settings module (registry key) of the ZoomIt guide.
        /// </summary>
        public const string SettingsModule = "ZoomIt";

        /// <summary>
        /// The cached ZoomIt64 program under the user's local application data.
        /// </summary>
        public static string UserCachePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "lorneRix", "garriTra", "ZoomIt", "ZoomIt64.exe");
    }
}
