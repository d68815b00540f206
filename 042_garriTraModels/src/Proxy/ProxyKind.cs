namespace garriTra.Models.Proxy
{
    /// <summary>
    /// Proxy mode. Only ManualProxy uses the host, port and login fields.
    /// </summary>
    public enum ProxyKind
    {
        NoProxy,
        AutoDetectProxy,
        ManualProxy
    }
}
