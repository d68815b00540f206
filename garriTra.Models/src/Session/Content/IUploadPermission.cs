/*
 * Whether uploading is enabled, with an advertisement as its detail and the limit that applies.
 */
namespace garriTra.Models.Session.Content
{
    public interface IUploadPermission
    {
        bool IsEnabled { get; }
        IAdvertisement Detail { get; }
        IUploadLimit Limit { get; }
    }
}
