/*
 * Sequence of advertisements, enumerated through Items.
 */
using System.Collections.Generic;

namespace garriTra.Models.Session
{
    public interface IAdvertisements
    {
        IEnumerable<IAdvertisement> Items { get; }
    }
}
