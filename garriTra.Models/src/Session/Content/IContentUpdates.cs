/*
 * Maps each content kind to an int count. The int? result of GetCount can express absence
 * separately from a zero count.
 */
using System.Collections.Generic;

namespace garriTra.Models.Session.Content
{
    public interface IContentUpdates : IDictionary<ContentKind, int>
    {
        int? GetCount(ContentKind type);
        void SetCount(ContentKind type, int value);
    }
}
