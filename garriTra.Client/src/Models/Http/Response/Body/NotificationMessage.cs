/*
 * NotificationMessage wraps a list of NotificationBody entries. Each entry holds an integer id, a
 * kind and a Data value that stays an undecoded string rather than a typed object.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class NotificationBody
    {

        private readonly int _id;

        private readonly string _data;

        private readonly NotificationKind _event;

        [JsonConstructor]
        public NotificationBody(int id, String data, NotificationKind @event)
        {
            this._id = id;
            this._data = data;
            this._event = @event;
        }

        public int Id => this._id;

        public string Data => this._data;

        public NotificationKind Event => this._event;

    }

    public class NotificationMessage
    {

        private readonly List<NotificationBody> _items;

        [JsonConstructor]
        public NotificationMessage(List<NotificationBody> items)
        {
            // The list reference is stored as passed, so changes made to it outside this object
            // show through Items.
            this._items = items;
        }

        public List<NotificationBody> Items => this._items;

    }


}
