/*
 * Holds three strings, private, public and api. Newtonsoft.Json sets each one once through the
 * constructor, and matching read-only properties expose them.
 */
using Newtonsoft.Json;
using System;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class PortalModel
    {

        private readonly String _private;

        private readonly String _public;

        private readonly String _api;

        
        [JsonConstructor]
        public PortalModel(string @private, string @public, string api)
        {
            this._private = @private;
            this._public = @public;
            this._api = api;
        }

        public string Private => this._private;

        public string Public => this._public;

        public string Api => this._api;

    }
}
