/*
 * Combines an enabled flag, an advertisement detail and an upload limit into one immutable
 * IUploadPermission.
 */
using Newtonsoft.Json;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class UploadPermissionModel : IUploadPermission
    {
        
        private readonly bool _isEnabled;

        private readonly IAdvertisement _detail;

        private readonly IUploadLimit _limit;

        /// <summary>
        /// The parameters use the concrete AdvertisementModel and UploadLimitModel types so
        /// Newtonsoft.Json can build the nested objects. The properties expose them only through
        /// interfaces.
        /// </summary>
        [JsonConstructor]
        public UploadPermissionModel(bool isEnabled, AdvertisementModel detail, UploadLimitModel limit)
        {
            this._isEnabled = isEnabled;
            this._detail = detail;
            this._limit = limit;
        }

        public bool IsEnabled => this._isEnabled;

        public IAdvertisement Detail => this._detail;

        public IUploadLimit Limit => this._limit;
    }
}
