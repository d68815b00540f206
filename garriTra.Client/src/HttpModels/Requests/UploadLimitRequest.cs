/*
 * Upload-limit request carrying an UploadLimitRequestModel payload; this class sets no payload
 * itself, so callers assign Request.
 */
using garriTra.Client.Device;
using garriTra.Models;
using garriTra.Client.Constant;
using garriTra.Models.Upload;
using garriTra.Client.Client;

namespace garriTra.Client.HttpModels.Requests
{
    public class UploadLimitRequest : NormalHttpRequest<UploadLimitRequestModel>
    {
        public override UploadLimitRequestModel Request { get; set; }
    }


}
