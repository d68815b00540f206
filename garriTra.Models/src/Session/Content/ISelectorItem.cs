/*
 * A named, identified selector entry with an icon and child items of its own type, forming a tree.
 */
using System.Collections.Generic;

namespace garriTra.Models.Session.Content
{
    public interface ISelectorItem : INameWithId
    {
        IEnumerable<ISelectorItem> Items { get; }
        IUrlIcon Icon { get; }
    }
}
