// Stand-in for Telerik's RadComboBox (Telerik.Windows.Controls): a WPF combo box with a SelectedItems
// collection; without multiple selection the collection holds at most the selected item.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadComboBox : ComboBox
    {
        public static readonly DependencyProperty AllowMultipleSelectionProperty =
            DependencyProperty.Register(nameof(AllowMultipleSelection), typeof(bool), typeof(RadComboBox),
                new PropertyMetadata(false));

        private bool _syncing;

        public RadComboBox()
        {
            SelectedItems = new SelectedItemCollection(this);
        }

        public bool AllowMultipleSelection
        {
            get => (bool)GetValue(AllowMultipleSelectionProperty);
            set => SetValue(AllowMultipleSelectionProperty, value);
        }

        public ObservableCollection<object> SelectedItems { get; }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (_syncing)
                return;
            _syncing = true;
            try
            {
                if (AllowMultipleSelection)
                {
                    foreach (var item in e.RemovedItems)
                        SelectedItems.Remove(item);
                    foreach (var item in e.AddedItems)
                        if (!SelectedItems.Contains(item))
                            SelectedItems.Add(item);
                }
                else
                {
                    SelectedItems.Clear();
                    if (SelectedItem != null)
                        SelectedItems.Add(SelectedItem);
                }
            }
            finally
            {
                _syncing = false;
            }
        }

        private void OnSelectedItemsChanged()
        {
            if (_syncing)
                return;
            _syncing = true;
            try
            {
                SelectedItem = SelectedItems.Count > 0 ? SelectedItems[SelectedItems.Count - 1] : null;
            }
            finally
            {
                _syncing = false;
            }
        }

        private sealed class SelectedItemCollection : ObservableCollection<object>
        {
            private readonly RadComboBox _owner;

            public SelectedItemCollection(RadComboBox owner)
            {
                _owner = owner;
            }

            protected override void InsertItem(int index, object item)
            {
                // A single-selection box keeps only the latest item.
                if (!_owner.AllowMultipleSelection && Count > 0)
                {
                    base.ClearItems();
                    index = 0;
                }
                base.InsertItem(index, item);
                _owner.OnSelectedItemsChanged();
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                _owner.OnSelectedItemsChanged();
            }

            protected override void ClearItems()
            {
                base.ClearItems();
                _owner.OnSelectedItemsChanged();
            }
        }
    }
}
