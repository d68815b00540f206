namespace garriTra.Models.Client
{
    /// <summary>
    /// NoProxy is 0, so a default value means no proxy. None and Off are other names of NoProxy,
    /// PAC and Script of SystemProxy (the system's proxy, often set by a script), Manual of
    /// ManualProxy.
    /// </summary>
    public enum ProxyKind
    {
        NoProxy,
        SystemProxy,
        ManualProxy,
        None = NoProxy,
        Off = NoProxy,
        PAC = SystemProxy,
        Script = SystemProxy,
        Manual = ManualProxy
    }
}
