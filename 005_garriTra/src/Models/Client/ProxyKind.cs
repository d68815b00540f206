namespace garriTra.Models.Client
{
    /// <summary>
    /// NoProxy is 0, so a default value means no proxy.
    /// </summary>
    public enum ProxyKind
    {
        NoProxy,
        SystemProxy,
        ManualProxy
    }
}
