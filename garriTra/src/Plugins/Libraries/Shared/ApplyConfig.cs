namespace garriTra.Plugins.Libraries.Shared
{
    /// <summary>
    /// Being a record, two configs compare equal when their file paths and the members below match.
    /// </summary>
    public record ApplyConfig(string FilePath)
    {
        /// <summary>
        /// 内容 id(下载用), 类型, 来源, 应用方式, 授权类型
        /// </summary>
        public string Id { get; init; }

        public string Type { get; init; }

        public string Source { get; init; }

        public string Apply { get; init; }

        public string LicenseType { get; init; }
    }
}
