/*
 * Per-kind update counts stored as a dictionary from content kind to count.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
    using garriTra.Models.Session.Content;
    using System.Collections.Generic;

    public class ContentUpdatesModel : Dictionary<ContentKind, int>, IContentUpdates
    {
        /// <summary>
        /// Returns null both for a missing kind and for a count of zero or less, e.g. a stored 3
        /// gives 3 and a stored 0 gives null.
        /// </summary>
        public int? GetCount(ContentKind type)
        {
            if (TryGetValue(type, out var count))
            {
                if (count > 0)
                    return count;
            }
            return null;
        }

        /// <summary>
        /// Only overwrites kinds already present; an unknown kind is ignored rather than added.
        /// </summary>
        public void SetCount(ContentKind type, int value)
        {
            if (ContainsKey(type))
            {
                this[type] = value;
            }
        }
    }
}
