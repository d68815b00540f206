namespace garriTra.Plugins.ExportReadonlyPres.Models
{
    public static class PluginConstants
    {
        /// <summary>
        /// Settings module (registry key) of the read-only export.
        /// </summary>
        public const string ExportReadonlyPlugin_SettingsFile = "ExportReadonlyPres";
    }
}
