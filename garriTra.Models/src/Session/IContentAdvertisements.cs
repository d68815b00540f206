/*
 * Exposes advertisement entries as an IList, which gives ordered, indexed access.
 */
using System.Collections.Generic;

namespace garriTra.Models.Session
{
    public interface IContentAdvertisements
    {
        IList<IContentAdvertisement> Items { get; }
    }
}
