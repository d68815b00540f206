/*
 * An upload limit: description text, plus a Size that callers can also set.
 */
namespace garriTra.Models.Session.Content
{
    public interface IUploadLimit
    {
        string Description { get; }
        double Size { get; set; }
    }
}
