/*
 * Item with a title, an action and a URL icon, built by Newtonsoft.Json. The constructor takes the
 * concrete ActionModel and UrlIconModel types so the serializer knows what to create, while the
 * properties expose only the interfaces.
 */
using Newtonsoft.Json;
using System;
using System.Drawing;
using garriTra.Models.Session;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class EmbedItemModel : IEmbedItemModel
    {

        private String _title;

        private readonly IAction _action;
        
        private readonly IIcon _icon;

        /// <summary>
        /// The constructor never sets this, so it stays null until something calls the Image
        /// setter.
        /// </summary>
        private Bitmap _img;

        [JsonConstructor]
        public EmbedItemModel(string title, ActionModel action, UrlIconModel icon)
        {
            Title = title;
            _action = action;
            _icon = icon;
        }

        public string Title
        {
            get => this._title;
            set => this._title = value;
        }

        public IAction Action => this._action;

        public IIcon Icon => this._icon;

        public Bitmap Image
        {
            get => this._img;
            set => this._img = value;
        }

    }

}
