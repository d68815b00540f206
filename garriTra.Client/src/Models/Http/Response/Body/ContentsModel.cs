/*
 * One page of content results with totals and two optional messages, built by Newtonsoft.Json.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class ContentsModel : garriTra.Models.Session.Content.IContents
    {
        /// <summary>
        /// Total and ViewTotal are stored as sent, with no check against the size of items; noMore
        /// and empty are concrete types so the deserializer can create them.
        /// </summary>
        [JsonConstructorAttribute]
        public ContentsModel(List<ContentModel> items, int total, int viewTotal, NoMoreContentModel noMore, AdvertisementModel empty)
        {
            Items = items;
            Total = total;
            ViewTotal = viewTotal;
            NoMore = noMore;
            Empty = empty;
        }

        /// <summary>
        /// Items is the passed List itself, exposed only as a sequence of IContent.
        /// </summary>
        public IEnumerable<garriTra.Models.Session.Content.IContent> Items { get; }

        public int Total { get; }

        public int ViewTotal { get; }

        public garriTra.Models.Session.Content.INoMoreContent NoMore { get; }

        public garriTra.Models.Session.IAdvertisement Empty { get; }
    }
}
