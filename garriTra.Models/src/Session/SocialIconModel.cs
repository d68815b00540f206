/*
 * Social link entry read from JSON, holding a path icon plus an optional detail with its own URL
 * icon and URL. Everything is fixed at construction except DetailIconVisible, which raises
 * MvvmCross change notifications for bound views.
 */
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace garriTra.Models.Session
{
    public class SocialIconModel : MvxNotifyPropertyChanged, ISocialIcon
    {
        private bool _detailIconVisible;

        private readonly string _id;
        private readonly string _name;
        private readonly IPathIcon _iconIcon;
        private readonly IIconDetail _iconDetail;

        /// <summary>
        /// The parameters are concrete types so Json.NET can build them for the interface-typed
        /// properties.
        /// </summary>
        [JsonConstructor]
        public SocialIconModel(string id, string name, PathIconModel icon, IconDetailModel detail)
        {
            _id = id;
            _name = name;
            _iconIcon = icon;
            _iconDetail = detail;

            // A missing "detail" object leaves detail null, and the flag then stays false. When
            // detail.Icon is null the flag stays false.
            if (detail?.Icon != null)
            {
                DetailIconVisible = true;
            }
        }

        /// <summary>
        /// SetProperty raises PropertyChanged only when the value differs, so setting the same
        /// value twice notifies once.
        /// </summary>
        public bool DetailIconVisible
        {
            get => _detailIconVisible;
            set => SetProperty(ref _detailIconVisible, value);
        }

        public string Id => _id;

        public string Name => _name;

        public IPathIcon Icon => _iconIcon;

        public IIconDetail Detail => _iconDetail;
    }
}
