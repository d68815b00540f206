namespace garriTra.Plugins.MatrixLayout.Properties
{
    /// <summary>
    /// Messages of the layout's progress dialog, looked up in the plug-in's string table.
    /// </summary>
    public static class Strings
    {
        public static string MatrixLayoutGalleryBusyApplying => Resources.ResourceManager.GetString(nameof(MatrixLayoutGalleryBusyApplying), Resources.Culture);
    }
}
