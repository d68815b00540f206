/*
 * Bulletin payload built on AdvertisementModel. Thumbnail, title, description and button go to the
 * base constructor, while header, action and kind are kept in this class.
 */
using Newtonsoft.Json;
using System;
using garriTra.Models.Session;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class NotificationBulletinData : AdvertisementModel
    {

        private readonly string _header;

        private readonly IAction _action;

        private readonly NotificationBodyKind _kind;

        /// <summary>
        /// The JSON parameter named type fills _kind, which is exposed as Type.
        /// </summary>
        [JsonConstructor()]
        public NotificationBulletinData(String header, String title, String description, String thumbnail, ActionButtonModel button, ActionModel action, NotificationBodyKind type) : base(thumbnail, title, description, button)
        {
            this._header = header;
            this._action = action;
            this._kind = type;
        }

        public string Header => this._header;

        public IAction Action => this._action;

        public NotificationBodyKind Type => this._kind;

    }

}
