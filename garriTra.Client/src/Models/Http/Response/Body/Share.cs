/*
 * A read-only IShare built from interface-typed arguments, with no JSON attributes. ShareModel, by
 * contrast, is filled by Newtonsoft.Json with concrete lists. The collections are stored by
 * reference, so any later change a caller makes to them shows through the properties.
 */
using System.Collections.Generic;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class Share : IShare
    {
        /// <summary>
        /// Any IShareItem implementation is accepted, so items need not be ShareItemModel
        /// instances. Null arguments are stored without checks.
        /// </summary>
        public Share(
            string url,
            IEnumerable<string> titles,
            IEnumerable<string> descriptions,
            IEnumerable<string> imageUrls,
            IEnumerable<IShareItem> items)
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
