/*
 * Base for the selection models: it subscribes to the IsSelected changes of every item in a tree
 * and funnels them into the virtual RefreshSelection. Subclasses override that to update
 * SelectedItem or SelectedItems and to raise SelectionChanged. While NotificationsSuspended is
 * true, item changes are ignored, so a subclass can change flags without re-entering itself.
 */
using garriTra.Models.Session.Content;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace garriTra.Plugins.Libraries.Models
{
    public class SelectorGroups : MvxNotifyPropertyChanged, ISelectorGroups
    {
        bool notificationsSuspended;
        SelectorItem selectedItem;
        List<SelectorItem> selectedItems;
        readonly IEnumerable<ISelectorItem> items;
        event EventHandler selectionChanged;

        [JsonConstructor]
        protected SelectorGroups(List<SelectorItem> items)
        {
            this.items = items;
            foreach (var item in items)
                PropertyItem(item);
        }

        /// <summary>
        /// A plain flag rather than a count, so the first false written ends suspension however
        /// many writers set it true.
        /// </summary>
        protected bool NotificationsSuspended
        {
            get { return notificationsSuspended; }
            set { notificationsSuspended = value; }
        }

        public SelectorItem SelectedItem
        {
            get { return selectedItem; }
            protected set { selectedItem = value; }
        }

        public List<SelectorItem> SelectedItems
        {
            get { return selectedItems; }
            protected set { selectedItems = value; }
        }

        public IEnumerable<ISelectorItem> Items => items;

        public event EventHandler SelectionChanged
        {
            add { selectionChanged += value; }
            remove { selectionChanged -= value; }
        }

        public void UnselectAll()
        {
            NotificationsSuspended = true;
            SelectorHelper.UnselectAll(Items.OfType<SelectorItem>());
            NotificationsSuspended = false;
            // Item changes during the bulk unselect are ignored, then one RefreshSelection(null)
            // lets the subclass rebuild its selection once.
            RefreshSelection(null);
        }

        void PropertyItem(SelectorItem item)
        {
            // Removing before adding keeps a single handler per item even if it is wired again.
            // Parent is set on the way down, so every non-top item knows its parent.
            item.PropertyChanged -= OnPropertyChanged;
            item.PropertyChanged += OnPropertyChanged;
            if (item.Items == null)
                return;
            foreach (var subItem in item.Items.OfType<SelectorItem>())
            {
                subItem.Parent = item;
                PropertyItem(subItem);
            }
        }

        /// <summary>
        /// Empty here, so the base class never raises SelectionChanged on its own.
        /// </summary>
        protected virtual void RefreshSelection(SelectorItem selectorItem) { }

        protected void RaiseSelectionChanged()
        {
            selectionChanged?.Invoke(this, EventArgs.Empty);
        }

        void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (notificationsSuspended)
                return;
            if (e.PropertyName != "IsSelected")
                return;
            RefreshSelection(sender as SelectorItem);
        }
    }
}
