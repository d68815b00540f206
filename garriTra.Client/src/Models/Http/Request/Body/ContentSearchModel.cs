/*
 * Search request whose constructor copies seven values into get-only properties, and whose
 * ToString hands the whole object to JsonHelper.SerializeObject.
 */
using garriTra.Models.Helpers;
using garriTra.Models.Session.Content;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace garriTra.Client.Models.Http.Request.Body
{
    public class ContentSearchModel : IContentSearch
    {
        /// <summary>
        /// Values are stored as given: no range check is made on Start or Size, and null keywords,
        /// group, filters or tags stay null.
        /// </summary>
        public ContentSearchModel(ContentKind type, int start, int size,
            string keywords, string group, IEnumerable<string> filters, IEnumerable<string> tags)
        {
            Type = type;
            Start = start;
            Size = size;
            Keywords = keywords;
            Group = group;
            Filters = filters;
            Tags = tags;
        }

        public ContentKind Type { get; }

        public int Start { get; }

        public int Size { get; }

        public string Keywords { get; }

        public string Group { get; }

        public IEnumerable<string> Filters { get; }

        public IEnumerable<string> Tags { get; }

        public override string ToString()
        {
            return JsonHelper.SerializeObject(this);
        }
    }
}
