using garriTra.Client.Properties;
using garriTra.Helpers.SettingsHelper;

namespace garriTra.Client.Helpers
{
    /// <summary>
    /// The version the user chose to skip in the update window, kept in the client's setting
    /// SkipVersion.
    /// </summary>
    public static class ClientVersionHelper
    {
        /// <summary>
        /// True when the skipped version is the given one or newer; an unreadable version on
        /// either side counts as not skipped.
        /// </summary>
        public static bool GetIsSkippedVersion(string version)
        {
            if (!System.Version.TryParse(Settings.Default.LoadValueSetting("SkipVersion", string.Empty), out var skippedVersion))
            {
                return false;
            }

            if (!System.Version.TryParse(version, out var serverVersion))
            {
                return false;
            }

            return skippedVersion >= serverVersion;
        }

        public static void SetSkippedVersion(string version)
        {
            Settings.Default.SaveValueSetting("SkipVersion", version);
        }
    }
}
