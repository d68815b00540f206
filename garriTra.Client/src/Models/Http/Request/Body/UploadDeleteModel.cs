namespace garriTra.Client.Models.Http.Request.Body
{
    /// <summary>
    /// Request body naming the uploads to delete by id.
    /// </summary>
    public class UploadDeleteModel
    {
        public UploadDeleteModel(string[] ids)
        {
            Ids = ids;
        }

        public string[] Ids { get; }
    }
}
