/*
 * Carries an int array of ids, whereas IUploadDelete takes string ids.
 */
namespace garriTra.Models.Session.Content
{
    public interface IUploadResult
    {
        int[] Ids { get; }
    }
}
