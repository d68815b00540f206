/*
 * Maps each content type to a count, and GetCount gives null for absent, zero or negative counts.
 */
using System.Collections.Generic;

namespace garriTra.Models.Content
{
    public class ContentCountModel : Dictionary<ContentType, int>
    {
        public int? GetCount(ContentType type)
        {
            int count;
            if (TryGetValue(type, out count) && count > 0)
            {
                return count;
            }
            return null;
        }
    }
}
