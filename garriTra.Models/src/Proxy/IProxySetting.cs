namespace garriTra.Models.Proxy
{
    /// <summary>
    ///     代理参数配置
    /// </summary>
    public interface IProxySetting
    {
        /// <summary>
        /// Host, port and login are only validated when Kind is ManualProxy.
        /// </summary>
        ProxyKind Kind { get; set; }

        /// <summary>
        ///     主机地址
        /// </summary>
        string Host { get; set; }

        /// <summary>
        ///     端口
        /// </summary>
        int? Port { get; set; }

        /// <summary>
        ///     是否需要验证授权
        /// </summary>
        bool IsAuthorizationRequired { get; set; }

        /// <summary>
        /// UserName and Password are used only when IsAuthorizationRequired is true, and must then
        /// be non-blank.
        /// </summary>
        string UserName { get; set; }

        string Password { get; set; }

        string Domain { get; set; }
    }
}
