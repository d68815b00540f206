/*
 * An observable list of ItemModel objects; each constructor starts it either empty or filled with
 * the given items, in order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace garriTra.Models.Content
{
    public class ItemsModel : ObservableCollection<ItemModel>
    {
        public ItemsModel()
        {
        }

        public ItemsModel(List<ItemModel> list)
            : base(list)
        {
        }

        public ItemsModel(IEnumerable<ItemModel> collection)
            : base(collection)
        {
        }
    }
}
