namespace garriTra.Helpers
{
    using garriTra.Helpers.SettingsHelper;
    using garriTra.Properties;

    /// <summary>
    /// Class VersionHelper.
    /// </summary>
    public static class VersionHelper
    {
        /// <summary>
        /// Determines whether [is skipped current version] [the specified server version].
        /// </summary>
        /// <param name="serverVersion">The server version.</param>
        /// <returns><c>true</c> if [is skipped current version] [the specified server version]; otherwise, <c>false</c>.</returns>
        public static bool IsSkippedVersion(string serverVersion)
        {
            System.Version skippedVersion;
            if (!System.Version.TryParse(SettingsHelper.SettingsHelper.LoadValueSetting(Settings.Default, "SkipVersion", string.Empty), out skippedVersion) || skippedVersion == null)
            {
                return false;
            }

            System.Version latestVersion;
            if (!System.Version.TryParse(serverVersion, out latestVersion) || latestVersion == null)
            {
                return false;
            }

            return skippedVersion >= latestVersion;
        }
    }
}
