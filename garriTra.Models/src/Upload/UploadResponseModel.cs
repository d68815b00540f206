/*
 * Response model holding a single integer ContentId.
 */
namespace garriTra.Models.Upload
{
    public class UploadResponseModel
    {
        public int ContentId { get; set; }
    }
}
