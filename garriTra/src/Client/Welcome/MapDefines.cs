namespace garriTra.Client.Welcome
{
    /// <summary>
    /// Names of the add-in's ribbon tabs; a tab's id is "garriTra.Map." followed by its name.
    /// </summary>
    internal static class MapDefines
    {
        public const string License = "License";
    }
}
