/*
 * One page of uploads, shaped like IContents: the totals, the IUpload items, an advertisement
 * exposed as Empty, and a no-more description.
 */
using System.Collections.Generic;

namespace garriTra.Models.Session.Content
{
    public interface IUploads
    {
        int Total { get; }
        int ViewTotal { get; }
        IEnumerable<IUpload> Items { get; }
        IAdvertisement Empty { get; }
        INoMoreContent NoMore { get; }
    }
}
