/*
 * Carries the array of string ids of the uploads to remove.
 */
namespace garriTra.Models.Session.Content
{
    public interface IUploadDelete
    {
        string[] Ids { get; }
    }
}
