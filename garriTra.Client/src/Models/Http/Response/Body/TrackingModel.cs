/*
 * Record with a single string Id. The parameterless constructor leaves Id null.
 */
using System;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class TrackingModel
    {

        private readonly String _id;

        public TrackingModel()
        {

        }

        /// <summary>
        /// Because of the attribute, Newtonsoft.Json uses this constructor instead of the empty
        /// one.
        /// </summary>
        [JsonConstructor]
        public TrackingModel(string id)
        {
            this._id = id;
        }

        public string Id => this._id;

    }


}
