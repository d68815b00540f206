namespace garriTra.Plugins.PictureLibrary.Models
{
    /// <summary>
    /// 图片库的名称, 也是其设置 (选中的标签) 的名称
    /// </summary>
    public static class Const
    {
        public const string Name = "PictureLibrary";
    }
}
