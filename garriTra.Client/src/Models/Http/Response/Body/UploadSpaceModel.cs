/*
 * Space entry with an id, a name, a URL icon, used and total amounts, and an unlimited flag.
 * Newtonsoft.Json sets all of them once through the constructor.
 */
using Newtonsoft.Json;
using System;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class UploadSpaceModel : IUploadSpace, INameWithId
    {
        
        private readonly String _id;

        private readonly String _name;

        private readonly IUrlIcon _icon;

        private readonly double _used;

        private readonly double _total;

        private readonly bool _unlimited;

        /// <summary>
        /// used and total arrive as long and widen to double. Values above 2^53 can lose precision,
        /// so 9007199254740993 is stored as 9007199254740992.
        /// </summary>
        [JsonConstructor]
        public UploadSpaceModel(String id, String name, UrlIconModel icon, long used, long total, bool unlimited)
        {
            this._id = id;
            this._name = name;
            this._icon = icon;
            this._used = used;
            this._total = total;
            // unlimited is stored as given and is never derived from total.
            this._unlimited = unlimited;
        }

        public string Id => this._id;

        public string Name => this._name;

        public IUrlIcon Icon => this._icon;

        public double Used => this._used;

        public double Total => this._total;

        public bool Unlimited => this._unlimited;
    }
}
