using System.Collections.Generic;

namespace garriTra.Models.Session.Content
{
    /// <summary>
    /// One page of content results: the items, a Total and a ViewTotal, a no-more description, and
    /// an advertisement exposed as Empty.
    /// </summary>
    public interface IContents
    {
        IEnumerable<IContent> Items { get; }
        int Total { get; }
        int ViewTotal { get; }
        INoMoreContent NoMore { get; }
        IAdvertisement Empty { get; }
    }
}
