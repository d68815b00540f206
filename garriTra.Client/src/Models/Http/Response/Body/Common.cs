/*
 * Holds mostly read-only models that Json.NET fills from response bodies: selector groups,
 * empty-content details, notification credentials and topics, bullets and icons. Several
 * constructors take concrete classes but store them as interfaces, so the deserializer knows what
 * to build while consumers see only the abstractions. SocialIconModel is the one bindable model
 * here; it raises change notifications when its detail-icon visibility changes.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
    using garriTra.Models.Session;
    using garriTra.Models.Session.Content;
    using Newtonsoft.Json;
    using Telerik.Windows.Data;

    public class SelectorGroup : ISelectorGroup, INameWithId
    {
        public string Id { get; }

        public string Name { get; }
        public RadObservableCollection<ISelectorItem> Items { get; }

        [JsonConstructor]
        public SelectorGroup(
            System.Collections.Generic.List<SelectorItem> items,
            string id,
            string name
            )
        {
            Id = id;
            Name = name;
            // Copies the deserialized SelectorItem list into an observable collection of the
            // interface type, so later additions and removals raise change notifications.
            Items = new RadObservableCollection<ISelectorItem>(items);
        }
    }

    public class EmptyContentModel :IEmptyContent
    {
        public string Thumbnail { get;}
        public string Description { get;}
        public IAdvertisement Feedback { get;}

        [JsonConstructor]
        public EmptyContentModel(string thumbnail, string description, AdvertisementModel feedback)
        {
            Thumbnail = thumbnail;
            Description = description;
            Feedback = feedback;
        }
    }

    public class Credential
    {
        public string Host { get; }
        /// <summary>
        /// Port is the only settable value here, so it can be changed after deserialization while
        /// the rest stay fixed.
        /// </summary>
        public int Port { get; set; }
        public string ClientId { get; }
        public string Password { get; }
        public string Username { get; }

        [JsonConstructor]
        public Credential(string host, int port, string clientId, string password, string username)
        {
            Host = host;
            Port = port;
            ClientId = clientId;
            Password = password;
            Username = username;
        }
    }

    public class NotificationModel
    {
        /// <summary>
        /// Topics and Unsubscribe are kept as the exact lists passed in, not copies.
        /// </summary>
        public System.Collections.Generic.List<string> Topics { get; }
        public System.Collections.Generic.List<string> Unsubscribe { get; }
        public Credential Credential { get; }

        [JsonConstructor]
        public NotificationModel(System.Collections.Generic.List<string> topics,
            System.Collections.Generic.List<string> unsubscribe, Credential credential)
        {
            Topics = topics;
            Unsubscribe = unsubscribe;
            Credential = credential;
        }
    }

    public class BulletModel
    {
        public string Content { get;}
        public string Header { get;}
        public string Icon { get;}

        /// <summary>
        /// With no marker attribute, Json.NET still uses this constructor because it is the only
        /// public one, matching parameters to JSON properties by name.
        /// </summary>
        public BulletModel(string header,string content,string icon)
        {
            Header = header;
            Content = content;
            Icon = icon;
        }
    }


    public class IconDetailModel : IIconDetail
    {
        public IUrlIcon Icon { get;}
        public string Url { get; }

        [JsonConstructor]
        public IconDetailModel(UrlIconModel icon, string url)
        {
            Icon = icon;
            Url = url;
        }
    }

    public class SocialIconModel:Prism.Mvvm.BindableBase, ISocialIcon, INameWithId
	{
        public bool DetailIconVisible
        {
            get
            {
                return _detailIconVisible;
            }
            set
            {
                SetProperty(ref _detailIconVisible, value);
            }
        }

        /// <summary>
        /// Backing field for DetailIconVisible; it stays false unless the constructor finds a
        /// detail icon.
        /// </summary>
        bool _detailIconVisible;
        public string Id { get;}
        public string Name { get;}
        public IPathIcon Icon { get;}
        public IIconDetail Detail { get;}

        [JsonConstructor]
        public SocialIconModel(string id, string name,PathIconModel icon,IconDetailModel detail)
        {
            Id = id;
            Name = name;
            Icon = icon;
            Detail = detail;
            // Visibility turns on only when both the detail and its icon are present, so a missing
            // detail or a detail without an icon leaves it false.
            if (detail?.Icon != null) DetailIconVisible = true;
        }
    }
}
