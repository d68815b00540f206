/*
 * Describes a content search: the kind, a paging window of Start and Size, keyword text, and
 * filter, group and tag constraints.
 */
using System.Collections.Generic;

namespace garriTra.Models.Session.Content
{
    public interface IContentSearch
    {
        ContentKind Type { get; }
        int Start { get; }
        int Size { get; }
        string Keywords { get; }
        IEnumerable<string> Filters { get; }
        string Group { get; }
        IEnumerable<string> Tags { get; }
    }
}
