/*
 * Proxy modes; NoProxy is the zero default.
 */
namespace garriTra.Models.Proxy
{
    public enum ProxyType
    {
        NoProxy,
        AutoDetectProxy,
        ManualProxy,
    }
}
