/*
 * A main embed item together with a sequence of menu items.
 */
using System.Collections.Generic;

namespace garriTra.Models.Session
{
    public interface IEmbedPortalModel
    {
        IEmbedItemModel Main { get; }
        IEnumerable<IEmbedItemModel> Menus { get; }
    }
}
