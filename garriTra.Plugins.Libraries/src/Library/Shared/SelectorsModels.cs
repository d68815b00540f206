/*
 * Groups selectable items and merges each group's selection into one selection for the whole set,
 * and also builds ribbon settings for each content kind from a resource dictionary. Each
 * SelectorGroup raises SelectionChanged when its single SelectedItem or its SelectedItems
 * collection changes. SelectorGroups listens to every group passed to it, rebuilds its own
 * SelectedItem and SelectedItems on each event, and then raises its own event. ContentGroupsModel
 * allows one selection across all groups: it clears the other groups while Groups notifications
 * are suspended, so the events those clears raise are ignored. LibrarySystemSetting builds its
 * control and resource keys from its content kind.
 */
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using Newtonsoft.Json;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Data;

namespace garriTra.Plugins.Library.Shared
{
    public class SelectorItem : ISelectorItem
    {
        private readonly string _id;
        private readonly string _name;

        /// <summary>
        /// Lets JSON deserialization fill the read-only id and name.
        /// </summary>
        [JsonConstructor]
        public SelectorItem(string id, string name)
        {
            this._id = id;
            this._name = name;
        }

        public string Id => this._id;
        public string Name => this._name;
    }

    public class SelectorGroup : BindableBase, ISelectorGroup
    {
        private ISelectorItem _selectedItem;
        private RadObservableCollection<ISelectorItem> _selectedItems;
        private readonly string _id;
        private readonly string _name;
        private readonly RadObservableCollection<ISelectorItem> _items;

        [JsonConstructor]
        public SelectorGroup(string id, string name, List<SelectorItem> items)
        {
            this._id = id;
            this._name = name;
            _items = new RadObservableCollection<ISelectorItem>(items);
            // Assigned through the property so the CollectionChanged handler gets attached;
            // setting the field directly would leave multi-selection changes unreported.
            SelectedItems = new RadObservableCollection<ISelectorItem>();
        }

        public ISelectorItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // SetProperty returns false for an equal value, so selecting the same item again
                // raises neither PropertyChanged nor SelectionChanged.
                if (!SetProperty(ref _selectedItem, value)) return;
                SelectionChanged?.Invoke(this, value);
            }
        }

        /// <summary>
        /// Any add, remove or reset in the assigned collection raises SelectionChanged with a null
        /// item.
        /// </summary>
        public RadObservableCollection<ISelectorItem> SelectedItems
        {
            get { return _selectedItems; }
            set
            {
                if (_selectedItems != null) _selectedItems.CollectionChanged -= SelectedItemsOnCollectionChanged;
                if (!SetProperty(ref _selectedItems, value)) return;
                if (value != null) value.CollectionChanged += SelectedItemsOnCollectionChanged;
            }
        }

        public string Id => _id;
        public string Name => _name;
        public RadObservableCollection<ISelectorItem> Items => this._items;

        public event EventHandler<ISelectorItem> SelectionChanged;

        private void SelectedItemsOnCollectionChanged(object x, System.Collections.Specialized.NotifyCollectionChangedEventArgs y)
        {
            // A collection change has no single item, so null is passed and listeners rebuild from
            // SelectedItems.
            SelectionChanged?.Invoke(this, null);
        }
    }

    public class SelectorGroups : BindableBase, ISelectorGroups
    {
        private ISelectorItem _selectedItem;
        private RadObservableCollection<ISelectorItem> _selectedItems;
        private readonly RadObservableCollection<ISelectorGroup> _groups;

        /// <summary>
        /// Only the groups in this list are subscribed; groups added to Groups later raise nothing
        /// here.
        /// </summary>
        [JsonConstructor]
        protected SelectorGroups(List<SelectorGroup> groups)
        {
            this._groups = new RadObservableCollection<ISelectorGroup>(groups);
            HandleGroupEvents(groups);
        }

        public ISelectorItem SelectedItem
        {
            get { return _selectedItem; }
            private set { this._selectedItem = value; }
        }

        public RadObservableCollection<ISelectorItem> SelectedItems
        {
            get { return _selectedItems; }
            private set { this._selectedItems = value; }
        }

        public RadObservableCollection<ISelectorGroup> Groups => this._groups;

        protected static List<SelectorGroup> WrapGroups(ISelectorGroups groups)
        {
            return groups.Groups.Select(group => new SelectorGroup(group)).ToList();
        }

        public event EventHandler SelectionChanged;

        private void HandleGroupEvents(IEnumerable<SelectorGroup> e)
        {
            foreach (var selectorGroup in e)
            {
                // Removing before adding keeps one handler per group, even if the same group
                // appears twice in the list.
                selectorGroup.SelectionChanged -= GroupOnSelectionChanged;
                selectorGroup.SelectionChanged += GroupOnSelectionChanged;
            }
        }

        private void GroupOnSelectionChanged(object _, ISelectorItem item)
        {
            // ContentGroupsModel suspends Groups while it clears other groups, and the events
            // those clears raise are dropped here.
            if (Groups.NotificationsSuspended)
                return;
            SelectedItemsChanged(item);
        }

        protected virtual void SelectedItemsChanged(ISelectorItem selectorItem)
        {
            // These private setters raise no PropertyChanged, so SelectionChanged is the only
            // signal, and a new collection replaces the old one on every call.
            SelectedItem = selectorItem;
            // Example: group A has SelectedItems {a1} and SelectedItem a2, and group B has
            // SelectedItem b1. Triggered by b1, A yields a1, b1, a2 and B yields b1, b1, so
            // Distinct leaves a1, b1, a2.
            SelectedItems = new RadObservableCollection<ISelectorItem>(Groups.OfType<SelectorGroup>().SelectMany(group =>
            {
                var items = group.SelectedItems.ToList();
                if (!items.Contains(selectorItem) && selectorItem != null)
                    items.Add(selectorItem);
                if (group.SelectedItem != null)
                    items.Add(group.SelectedItem);
                return items;
            }).Distinct());
            RaiseSelectionChanged();
        }

        private void RaiseSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ContentGroupsModel : SelectorGroups, IContentGroups
    {
        [JsonConstructor]
        public ContentGroupsModel(List<SelectorGroup> groups) : base(groups)
        {
            SelectorGroup category = groups.FirstOrDefault();
            if (category != null)
            {
                // The base constructor has already attached the handler, so this assignment runs
                // through the override and fills the initial SelectedItem and SelectedItems.
                category.SelectedItem = category.Items.FirstOrDefault();
            }
        }

        protected override void SelectedItemsChanged(ISelectorItem selectorItem)
        {
            // Null comes from SelectedItems collection changes and from the clears below, and
            // these leave the cross-group selection as it is.
            if (selectorItem == null)
            {
                return;
            }
            // Suspending stops the SelectedItem = null assignments below from re-entering through
            // GroupOnSelectionChanged.
            Groups.SuspendNotifications();
            foreach (var group in Groups.OfType<SelectorGroup>())
            {
                // Selecting an item in group B clears group A's SelectedItem when A does not hold
                // that item, so only one group keeps a single selection.
                if (!group.Items.Contains(selectorItem))
                {
                    group.SelectedItem = null;
                }
            }
            base.SelectedItemsChanged(selectorItem);
            Groups.ResumeNotifications();
        }
    }

    public class ContentFiltersModel : SelectorGroups, IContentFilters
    {
        [JsonConstructor]
        public ContentFiltersModel(List<SelectorGroup> groups) : base(groups)
        {
        }
    }

    public class ContentTagsModel : SelectorGroups, IContentTags
    {
        [JsonConstructor]
        public ContentTagsModel(List<SelectorGroup> groups) : base(groups)
        {

        }
    }

    public class LibrarySystemSetting
    {
        private readonly Dictionary<string, object> _resources;
        private readonly string _controlId;
        private readonly ContentKind _type;
        private readonly string _settingKey;

        public LibrarySystemSetting(Dictionary<string, object> resources, ContentKind type)
        {
            this._resources = resources;
            this._type = type;
            // Reads the Type property, so _type must be set first. Example: a kind that renders as
            // Foo gives ControlId RibbonButtonFooLibrary and SettingKey FooLibrarySetting.
            var name = $"{Type}Library";
            this._controlId = $"RibbonButton{name}";
            this._settingKey = $"{name}Setting";
        }

        public string ControlId => _controlId;
        public ContentKind Type => _type;
        public string SettingKey => _settingKey;
        /// <summary>
        /// Example: RibbonButtonFooLibrary_Label; the image and icon keys below use the same
        /// prefix.
        /// </summary>
        public string HeaderKey => $"{ControlId}_Label";
        public System.Drawing.Bitmap DefaultBitmap => GetOrDefault<System.Drawing.Bitmap>($"{ControlId}_Image");
        public System.Drawing.Bitmap HintBitmap
        {
            get
            {
                var bitmap = DefaultBitmap;
                // Returns null when the resources hold no usable bitmap under the image key.
                return bitmap == null ? null : garriTra.Helpers.ImageHelper.BitmapHelper.AddHint(bitmap);
            }
        }
        public System.Windows.Media.Geometry Icon => System.Windows.Media.Geometry.Parse(GetOrDefault<string>($"{ControlId}_Icon"));

        private T GetOrDefault<T>(string key)
        {
            // A missing dictionary or a missing key gives default(T).
            if (_resources == null || _resources.TryGetValue(key, out object val) == false)
            {
                return default(T);
            }
            try
            {
                return (T)val;
            }
            catch
            {
                // A value of another type, or null when T is a value type, is treated as absent.
                return default(T);
            }
        }

        public static LibrarySystemSetting GetSetting(List<LibrarySystemSetting> settings, ContentKind type)
        {
            // Returns null when no setting has that kind.
            return settings.FirstOrDefault(setting => setting.Type == type);
        }

        public static LibrarySystemSetting GetSetting(List<LibrarySystemSetting> settings, Microsoft.Office.Core.IRibbonControl control)
        {
            // Maps a ribbon callback's control back to its setting by ControlId, or returns null
            // when none matches.
            return settings.FirstOrDefault(setting => setting.ControlId == control.Id);
        }

        public bool GetVisible(List<ContentKind> permissions)
        {
            // A null permission list means no restriction, so every kind is visible.
            return permissions == null || permissions.Contains(Type);
        }
    }
}
