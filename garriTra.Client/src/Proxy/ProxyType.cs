/*
 * Proxy selection modes, with explicit values fixing each member's integer for casts.
 */
namespace garriTra.Client.Proxy
{
    public enum ProxyType
    {
        NoProxy = 0,
        AutoDetectProxy = 1,
        ManualProxy = 2
    }
}
