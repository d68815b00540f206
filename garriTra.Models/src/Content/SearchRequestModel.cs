/*
 * An immutable set of search parameters: the constructor assigns every value once, and each
 * property has a private setter. ToString turns the whole request into JSON through JsonHelper.
 */
using System.Collections.Generic;
using garriTra.Models.Helpers;

namespace garriTra.Models.Content
{
    /// <summary>
    /// 查询请求
    /// </summary>
    public class SearchRequestModel
    {
        /// <summary>
        /// Group is nullable, so a request can be built without one; Tags is kept as the same
        /// reference that was passed in.
        /// </summary>
        public SearchRequestModel(int start, int size, string keywords, IEnumerable<string> tags,
            ContentSort sort, ContentGroup? group)
        {
            Start = start;
            Size = size;
            Keywords = keywords;
            Tags = tags;
            Sort = sort;
            Group = group;
        }

        public int Start { get; private set; }

        public int Size { get; private set; }

        public string Keywords { get; private set; }

        public IEnumerable<string> Tags { get; private set; }

        public ContentSort Sort { get; private set; }

        public ContentGroup? Group { get; private set; }

        /// <summary>
        /// Any conversion to string, such as interpolation, yields this JSON form rather than the
        /// type name.
        /// </summary>
        public override string ToString()
        {
            return JsonHelper.Serialize(this);
        }
    }
}
