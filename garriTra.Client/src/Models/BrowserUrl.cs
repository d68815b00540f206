namespace garriTra.Client.Models
{
    /// <summary>
    /// 打开浏览器的地址
    /// </summary>
    public enum BrowserUrl
    {
        /// <summary>
        /// 已登录
        /// </summary>
        Login,

        /// <summary>
        /// 升级高级体验
        /// </summary>
        UpgradePremium,

        /// <summary>
        /// 修改用户信息
        /// </summary>
        EditUserInfo
    }
}
