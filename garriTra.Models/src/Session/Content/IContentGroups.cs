namespace garriTra.Models.Session.Content
{
    /// <summary>
    /// The content groups of a library, as the selector tree the client reads from /contents/groups.
    /// </summary>
    public interface IContentGroups : ISelectorGroups
    {
    }
}
