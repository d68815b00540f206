/*
 * A top-level list of selector items, each of which can nest further items.
 */
using System.Collections.Generic;

namespace garriTra.Models.Session.Content
{
    public interface ISelectorGroups
    {
        IEnumerable<ISelectorItem> Items { get; }
    }
}
