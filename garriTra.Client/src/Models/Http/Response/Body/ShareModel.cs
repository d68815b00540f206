/*
 * A deserializable IShare: Newtonsoft.Json binds url, titles, descriptions, imageUrls and items to
 * the constructor, creating Lists and an ObservableCollection of ShareItemModel. Each of those
 * items can merge a title, description, url and image into a share link through its own BuildUrl
 * format string.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class ShareModel : IShare
    {
        /// <summary>
        /// The concrete parameter types tell the deserializer what to instantiate. The fields keep
        /// only IEnumerable views, so consumers see read-only sequences unless they cast back.
        /// </summary>
        [JsonConstructor]
        public ShareModel(
            string url,
            List<string> titles,
            List<string> descriptions,
            List<string> imageUrls,
            ObservableCollection<ShareItemModel> items
        )
        {
            this.url = url;
            this.titles = titles;
            this.descriptions = descriptions;
            this.imageUrls = imageUrls;
            this.items = items;
        }

        private readonly string url;
        private readonly IEnumerable<string> titles;
        private readonly IEnumerable<string> descriptions;
        private readonly IEnumerable<string> imageUrls;
        private readonly IEnumerable<IShareItem> items;
        public string Url
        {
            get { return url; }
        }

        public IEnumerable<string> Titles
        {
            get { return titles; }
        }

        public IEnumerable<string> Descriptions
        {
            get { return descriptions; }
        }

        public IEnumerable<string> ImageUrls
        {
            get { return imageUrls; }
        }

        public IEnumerable<IShareItem> Items
        {
            get { return items; }
        }
    }
}
