using System;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    /// <summary>
    /// This class represents a device model in an HTTP response
    /// </summary>
    public class DeviceModel
    {
        private readonly String _appKey;

        /// <summary>
        /// The parameterless constructor leaves AppKey null. Json.NET uses the marked constructor
        /// instead.
        /// </summary>
        public DeviceModel()
        {

        }


        [JsonConstructor]
        public DeviceModel(string appKey)
        {
            this._appKey = appKey;
        }


        public string AppKey => this._appKey;
    }
}
