namespace garriTra.Models.Session.Content
{
    public interface IContentCopyright
    {
        string Link { get; }
        string Image { get; }
    }
}
