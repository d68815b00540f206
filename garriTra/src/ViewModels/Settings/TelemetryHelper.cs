using System;
using System.IO;
using garriTra.Core;

namespace garriTra.ViewModels.Settings
{
    /// <summary>
    /// Where the add-in's logs are written, as read by the logs settings page.
    /// </summary>
    public static class TelemetryHelper
    {
        public static string LogsFolder => ProductPaths.LogsFolder;

        public static string CrashLogsFolder => ProductPaths.LogArchivesFolder;

        /// <summary>
        /// The logger writes one file per day, named after the date (the ${shortdate} of NLog).
        /// </summary>
        public static string CurrentLogFile => Path.Combine(LogsFolder, $"{DateTime.Now:yyyy-MM-dd}_logfile.log");
    }
}
