/*
 * A content group: the Id and Name from INameWithId, plus a URL icon.
 */
namespace garriTra.Models.Session.Content
{
    public interface IContentGroup : INameWithId
    {
        IUrlIcon Icon { get; }
    }
}
