namespace garriTra.Client.UserCenter
{
    /// <summary>
    /// Keys of the online button lists of the ribbon tabs.
    /// </summary>
    public static class RibbonKeyTab
    {
        public const string Course = "Course";

        public const string Websites = "Websites";
    }

    /// <summary>
    /// Control id prefixes of the ribbon groups that show the online buttons; their callbacks are
    /// named after them (RibbonButtonCourse_GetLabel...).
    /// </summary>
    public static class RibbonKeyGroup
    {
        public const string Course = "RibbonButtonCourse";

        public const string Websites = "RibbonButtonWebsites";
    }
}
