namespace garriTra.Models.Session.Content
{
    /// <summary>
    /// The content filters of a library, as the selector tree the client reads from /contents/filters.
    /// </summary>
    public interface IContentFilters : ISelectorGroups
    {
    }
}
