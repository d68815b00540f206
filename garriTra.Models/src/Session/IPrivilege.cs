/*
 * One privilege entry: title text and a URL icon.
 */
namespace garriTra.Models.Session
{
    public interface IPrivilege
    {
        string Title { get; }
        IUrlIcon Icon { get; }
    }
}
