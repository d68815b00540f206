/*
 * One page of ideas from the library: the items, a total count and the content models for no-more
 * and empty states, all set once at deserialization.
 */
using garriTra.Models.Session.Content;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

#region

using System.Collections.Generic;

#endregion

namespace garriTra.Plugins.WebsiteLibrary.Models
{
    public class IdeasModel : IIdeas
    {
        [JsonConstructor]
        public IdeasModel(ObservableCollection<IdeaModel> items, int total, NoMoreContentModel noMore,
            EmptyContentModel empty)
        {
            Total = total;
            Items = items;
            NoMore = noMore;
            Empty = empty;
        }

        public INoMoreContent NoMore { get; }
        public IEmptyContent Empty { get; }

        /// <summary>
        /// Exposes the same ObservableCollection instance read-only as IIdea items; Total is stored
        /// separately and is not checked against the item count.
        /// </summary>
        public IEnumerable<IIdea> Items { get; }

        public int Total { get; }
    }
}
