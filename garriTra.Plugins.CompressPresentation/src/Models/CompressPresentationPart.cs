namespace garriTra.Plugins.CompressPresentation.Models
{
    /// <summary>
    /// Kinds of presentation content that compression can strip; each member names one category.
    /// </summary>
    public enum CompressPresentationPart
    {
        //布局
        Layout,
        //动画
        Animation,
        //位于幻灯片外面
        OffSlideContent,
        //不可见内容
        InvisibleContent,
        //备注
        Note,
        //批注
        Comment
    }
}
