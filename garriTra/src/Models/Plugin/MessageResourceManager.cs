namespace garriTra.Models.Plugin
{
    /// <summary>
    /// Messages sent to pages with bridge replies.
    /// </summary>
    internal static class MessageResourceManager
    {
        /// <summary>
        /// Goes with code 200.
        /// </summary>
        public const string Ok = "OK";
    }
}
