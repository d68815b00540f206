namespace garriTra.Plugins.SmartSelect.Properties
{
    /// <summary>
    /// Messages of the selection's progress, looked up in the plug-in's string table.
    /// </summary>
    public static class PluginResources
    {
        public static string Progress_UpdatingSelection => Resources.ResourceManager.GetString(nameof(Progress_UpdatingSelection), Resources.Culture);
    }
}
