namespace garriTra.Models.Store
{
    /// <summary>
    /// 商店的地区（界面语言的区域名）.
    /// </summary>
    public static class ProductStoreCountryCode
    {
        public const string Chinese = "zh-CN";
    }
}
