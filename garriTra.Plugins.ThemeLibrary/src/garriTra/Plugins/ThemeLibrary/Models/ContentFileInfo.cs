namespace garriTra.Plugins.ThemeLibrary.Models
{
    /// <summary>
    /// 内容的一个文件：所属内容的Id、文件键、显示名称和下载地址
    /// </summary>
    public class ContentFileInfo
    {
        public int Id { get; set; }

        public string Key { get; set; }

        public string Name { get; set; }

        public string FileUrl { get; set; }
    }
}
