/*
 * Holds one bulletin entry as a bindable object that both DataContract serialization and Json.NET
 * can fill, Json.NET through the lower-case names given on each property. Every setter goes
 * through MvvmLight's Set, which stores the value and raises PropertyChanged only when it differs,
 * so bound views refresh on real changes only.
 */
using System;
using System.Runtime.Serialization;
using GalaSoft.MvvmLight;
using garriTra.Models.Converters;
using Newtonsoft.Json;

namespace garriTra.Models.Bulletin
{
    /// <summary>
    /// 公告：标题、描述、图片、链接、发布时间；Flag 为未读标记.
    /// </summary>
    [DataContract]
    public class ItemModel : ViewModelBase
    {
        /// <summary>
        /// Starts at zero because nothing here sets a default, and the other fields start at their
        /// defaults too: null strings and a false Flag.
        /// </summary>
        private int _id;
        private string _title;
        private string _description;
        private string _image;
        private string _link;
        /// <summary>
        /// Json.NET fills this through TimestampDateTimeConverter rather than its own date parsing.
        /// If the JSON omits createTime, it stays default(DateTime).
        /// </summary>
        private DateTime _createTime;
        private string _status;
        private bool _flag;

        [DataMember]
        [JsonProperty("id")]
        public int Id
        {
            get { return _id; }
            set { Set(() => Id, ref _id, value); }
        }

        [DataMember]
        [JsonProperty("title")]
        public string Title
        {
            get { return _title; }
            set { Set(() => Title, ref _title, value); }
        }

        [DataMember]
        [JsonProperty("description")]
        public string Description
        {
            get { return _description; }
            set { Set(() => Description, ref _description, value); }
        }

        [DataMember]
        [JsonProperty("image")]
        public string Image
        {
            get { return _image; }
            set { Set(() => Image, ref _image, value); }
        }

        [DataMember]
        [JsonProperty("link")]
        public string Link
        {
            get { return _link; }
            set { Set(() => Link, ref _link, value); }
        }

        [DataMember]
        [JsonProperty("createTime")]
        [JsonConverter(typeof(TimestampDateTimeConverter))]
        public DateTime CreateTime
        {
            get { return _createTime; }
            set { Set(() => CreateTime, ref _createTime, value); }
        }

        [DataMember]
        [JsonProperty("status")]
        public string Status
        {
            get { return _status; }
            set { Set(() => Status, ref _status, value); }
        }

        /// <summary>
        /// true 为未读.
        /// </summary>
        [DataMember]
        [JsonProperty("flag")]
        public bool Flag
        {
            get { return _flag; }
            set { Set(() => Flag, ref _flag, value); }
        }
    }
}
