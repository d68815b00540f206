namespace garriTra.Models.Proxy
{
    /// <summary>
    /// Proxy mode. Only ManualProxy uses the host, port and login fields.
    /// </summary>
    public enum ProxyKind
    {
        NoProxy,
        AutoDetectProxy,
        ManualProxy,
        /// <summary>
        /// The system's (Internet Explorer's) proxy settings, read from the registry.
        /// </summary>
        UseRegisterSetting,
        Auto = AutoDetectProxy,
        Manual = ManualProxy,
        /// <summary>
        /// The user's own host and port.
        /// </summary>
        Defined = ManualProxy
    }
}
