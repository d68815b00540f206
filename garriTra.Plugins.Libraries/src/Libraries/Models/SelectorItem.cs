/*
 * A node in the selection tree. Its id, name, icon and children are fixed at construction, while
 * IsSelected is a changeable tri-state and Parent is filled in by SelectorGroups. A null Items
 * marks a leaf.
 */
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using System.Collections.Generic;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;

namespace garriTra.Plugins.Libraries.Models
{
    public class SelectorItem : MvxNotifyPropertyChanged, ISelectorItem, INameWithId
    {
        bool? isSelected = false;
        ISelectorItem parent;
        readonly string id;
        readonly string name;
        readonly IUrlIcon icon;
        readonly IEnumerable<ISelectorItem> items;

        [JsonConstructor]
        public SelectorItem(string id, string name, IUrlIcon icon, List<SelectorItem> items = null)
        {
            this.id = id;
            this.name = name;
            this.icon = icon;
            this.items = items;
        }

        public bool? IsSelected
        {
            get { return isSelected; }
            // SetProperty raises PropertyChanged only when the value actually changes, and that
            // event is what drives SelectorGroups.RefreshSelection.
            set { SetProperty(ref isSelected, value); }
        }

        public ISelectorItem Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        public string Id { get => id; }
        public string Name { get => name; }
        public IUrlIcon Icon { get => icon; }
        public IEnumerable<ISelectorItem> Items { get => items; }

        public IEnumerable<ISelectorItem> GetDescendantItems()
        {
            foreach (var item in GetItems(this))
                yield return item;
        }

        /// <summary>
        /// Yields leaves only, depth-first: a leaf yields itself, and an inner node yields its
        /// descendants' leaves but never itself. An empty child list yields nothing. Example: A(a1,
        /// B(b1, b2)) gives a1, b1, b2.
        /// </summary>
        internal static IEnumerable<ISelectorItem> GetItems(ISelectorItem item)
        {
            if (item.Items == null)
                yield return item;
            else
            {
                foreach (var subItem in item.Items)
                {
                    foreach (var subSubItem in GetItems(subItem))
                        yield return subSubItem;
                }
            }
        }
    }
}
