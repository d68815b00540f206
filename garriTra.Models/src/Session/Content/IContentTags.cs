namespace garriTra.Models.Session.Content
{
    /// <summary>
    /// The content tags of a library, as the selector tree the client reads from /contents/tags.
    /// </summary>
    public interface IContentTags : ISelectorGroups
    {
    }
}
