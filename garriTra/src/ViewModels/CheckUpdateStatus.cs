namespace garriTra.ViewModels
{
    /// <summary>
    /// Enum CheckUpdateStatus
    /// </summary>
    public enum CheckUpdateStatus
    {
        /// <summary>
        /// The default
        /// </summary>
        Default,

        /// <summary>
        /// The checking
        /// </summary>
        Checking,

        /// <summary>
        /// The download
        /// </summary>
        Download,

        /// <summary>
        /// The downloading
        /// </summary>
        Downloading,

        /// <summary>
        /// The install
        /// </summary>
        Install,

        /// <summary>
        /// Up To Date
        /// </summary>
        UpToDate
    }
}
