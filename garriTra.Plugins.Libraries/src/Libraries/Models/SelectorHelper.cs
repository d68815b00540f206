using garriTra.Models.Session.Content;
using System.Collections.Generic;
using System.Linq;

namespace garriTra.Plugins.Libraries.Models
{
    public static class SelectorHelper
    {
        public static List<SelectorItem> ToSelectorItems(
            this IEnumerable<ISelectorItem> items)
        {
            if (items == null)
            {
                // A null input gives null instead of an empty list.
                return null;
            }
            var selectorItems = items.Select(item => new SelectorItem(item))
                .ToList();
            return selectorItems;
        }

        /// <summary>
        /// Children at every level are cleared, and a null item
        /// collection throws.
        /// </summary>
        public static void UnselectAll(this IEnumerable<SelectorItem> items)
        {
            foreach (var item in items)
            {
                // Unselect all items
                item.IsSelected = false;
                if (item.Items == null)
                {
                    continue;
                }
                // Also for sub items
                item.Items.OfType<SelectorItem>().UnselectAll();
            }
        }
    }
}
