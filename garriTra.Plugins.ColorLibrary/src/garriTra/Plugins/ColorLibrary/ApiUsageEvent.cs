namespace garriTra.Plugins.ColorLibrary
{
    /// <summary>
    /// The names the colour library reports its usage under.
    /// </summary>
    public static class ApiUsageEvent
    {
        public static class Events
        {
            public const string Apply = "APPLIED";
        }

        public static class Types
        {
            public const string Color = "COLOR";
        }
    }
}
