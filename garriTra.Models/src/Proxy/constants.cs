namespace garriTra.Models.Proxy
{
    /// <summary>
    /// 代理设置用到的常量.
    /// </summary>
    internal static class constants
    {
        /// <summary>
        /// 只用来向系统代理查询（GetProxy），不会被访问；与 ProxyHelper 的测试地址相同.
        /// </summary>
        internal const string CheckProxyUrl = "https://www.proxy-check.example";

        internal const string proxySettingError = "proxy setting error";
    }
}
