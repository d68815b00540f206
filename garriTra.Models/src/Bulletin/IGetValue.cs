/*
 * Bindable tag models that Newtonsoft.Json fills from JSON and that are also marked for
 * DataContract serialization. Each property setter goes through MvvmLight's Set, which stores the
 * value and raises PropertyChanged for bound views when the value changes. The JSON keys
 * "subscribe" and "canUnsubscribe" map to IsSubscribed and CanBeUnsubscribed. The other properties
 * use their own names as keys.
 */
using System.Collections.ObjectModel;

namespace garriTra.Models.Bulletin
{
    /// <summary>
    /// Tag Model
    /// </summary>
    [System.Runtime.Serialization.DataContract()]
    public class TagModel : GalaSoft.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// Id
        /// </summary>
        private int? _id;
        /// <summary>
        /// Id
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public int? Id { get => _id; set => Set(() => Id, ref _id, value); }

        /// <summary>
        /// Title
        /// </summary>
        private string _title;
        /// <summary>
        /// Title
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public string Title { get => _title; set => Set(() => Title, ref _title, value); }

        /// <summary>
        /// IsSubscribed
        /// </summary>
        private bool _isSubscribed;
        /// <summary>
        /// IsSubscribed
        /// </summary>
        [Newtonsoft.Json.JsonProperty("subscribe")]
        [System.Runtime.Serialization.DataMember()]
        public bool IsSubscribed { get => _isSubscribed; set => Set(() => IsSubscribed, ref _isSubscribed, value); }

        /// <summary>
        /// CanBeUnsubscribed
        /// </summary>
        private bool _canBeUnsubscribed;
        /// <summary>
        /// CanBeUnsubscribed
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        [Newtonsoft.Json.JsonProperty("canUnsubscribe")]
        public bool CanBeUnsubscribed { get => _canBeUnsubscribed; set => Set(() => CanBeUnsubscribed, ref _canBeUnsubscribed, value); }

        /// <summary>
        /// Count
        /// </summary>
        private int _count;
        /// <summary>
        /// Count
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public int Count { get => _count; set => Set(() => Count, ref _count, value); }
    }

    /// <summary>
    /// Wraps the tag list of a response. Tags has a private setter, so outside code can add or
    /// remove items but cannot swap the collection itself. Newtonsoft builds the object through the
    /// JsonConstructor, matching the JSON key for Tags to the tags parameter.
    /// </summary>
    [System.Runtime.Serialization.DataContract()]
    public class TagsResponseModel : GalaSoft.MvvmLight.ViewModelBase
    {
        /// <summary>
        /// Tags
        /// </summary>
        private ObservableCollection<TagModel> _tags;
        /// <summary>
        /// Tags
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public ObservableCollection<TagModel> Tags { get => _tags; private set => Set(() => Tags, ref _tags, value); }

        /// <summary>
        /// 构造方法
        /// </summary>
        [Newtonsoft.Json.JsonConstructor()]
        public TagsResponseModel(ObservableCollection<TagModel> tags)
        {
            // Writes the field directly rather than through Set, so no PropertyChanged is raised
            // during construction; a null argument leaves Tags null.
            _tags = tags;
        }
    }

}
