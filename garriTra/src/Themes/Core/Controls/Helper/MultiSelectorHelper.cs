/*
 * Links a CheckBox to a MultiSelector or ListBox so the box shows whether none, some or all items
 * are selected, and so checking or unchecking it selects or clears every item. Setting the
 * attached CheckBox property on a Selector builds a MultiSelectorState, keeps it in a private
 * attached property, and subscribes it to selection changes, item collection changes and the box's
 * Checked and Unchecked events. Each state has its own _updating flag, which stops the box and the
 * selector from driving each other in a loop.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace garriTra.Themes.Core.Controls.Helper
{
    public static class MultiSelectorHelper
    {
        /// <summary>
        /// The change callback of this property creates the link; the getter and setter only store
        /// the CheckBox.
        /// </summary>
        public static readonly DependencyProperty CheckBoxProperty =
            DependencyProperty.RegisterAttached(
                "CheckBox",
                typeof(CheckBox),
                typeof(MultiSelectorHelper),
                new PropertyMetadata(default(CheckBox), OnCheckBoxChanged));

        [AttachedPropertyBrowsableForType(typeof(MultiSelector))]
        [AttachedPropertyBrowsableForType(typeof(ListBox))]
        public static void SetCheckBox(DependencyObject element, CheckBox value)
        {
            element.SetValue(CheckBoxProperty, value);
        }

        [AttachedPropertyBrowsableForType(typeof(MultiSelector))]
        [AttachedPropertyBrowsableForType(typeof(ListBox))]
        public static CheckBox GetCheckBox(DependencyObject element)
        {
            return (CheckBox) element.GetValue(CheckBoxProperty);
        }

        /// <summary>
        /// Holds the current state object per selector, so a later change of CheckBox can find it
        /// and detach its handlers.
        /// </summary>
        private static readonly DependencyProperty PrivateDataProperty =
            DependencyProperty.RegisterAttached(
                "PrivateData",
                typeof(MultiSelectorState),
                typeof(MultiSelectorHelper),
                new PropertyMetadata(null));

        [AttachedPropertyBrowsableForType(typeof(MultiSelector))]
        [AttachedPropertyBrowsableForType(typeof(ListBox))]
        private static MultiSelectorState GetPrivateData(DependencyObject element)
        {
            return element.GetValue(PrivateDataProperty) as MultiSelectorState;
        }

        [AttachedPropertyBrowsableForType(typeof(MultiSelector))]
        [AttachedPropertyBrowsableForType(typeof(ListBox))]
        private static void SetPrivateData(DependencyObject element, MultiSelectorState value)
        {
            element.SetValue(PrivateDataProperty, value);
        }

        static void OnCheckBoxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Elements that are not Selectors are ignored, so the property can be set on them with
            // no effect.
            if (!(d is Selector selector))
            {
                return;
            }

            // A null or non-CheckBox value returns here before any existing state is touched.
            if (!(e.NewValue is CheckBox checkBox))
            {
                return;
            }

            if (e.OldValue != e.NewValue)
            {
                // The old state is detached before the new one is built, so the previous CheckBox
                // stops selecting or clearing items in this selector.
                var oldState = GetPrivateData(d);
                oldState?.Detach();
                var newState = new MultiSelectorState(selector, checkBox);
                SetPrivateData(d, newState);
                newState.Attach();
            }
        }

        private class MultiSelectorState
        {
            private readonly CheckBox _checkBox;

            private readonly Selector _selector;
            /// <summary>
            /// Set while a handler is working, so handlers run by its side effects return early:
            /// SelectAll raises SelectionChanged, and update then sees the flag and does nothing.
            /// </summary>
            private bool _updating;

            public MultiSelectorState(Selector selector, CheckBox checkBox)
            {
                _selector = selector;
                _checkBox = checkBox;
            }

            public void Attach()
            {
                // Removing the handlers first means calling Attach twice still leaves only one
                // subscription, since removing a handler that was never added does nothing.
                Detach();

                _selector.SelectionChanged += OnSelector_SelectionChanged;

                // Listening to the Items collection makes adding or removing items recompute the
                // box, because the total count changes.
                if (_selector.Items is INotifyCollectionChanged collection)
                {
                    collection.CollectionChanged += OnSelector_CollectionChanged;
                }

                _checkBox.Checked += OnCheckBox_OnChecked;
                _checkBox.Unchecked += OnCheckBox_OnUnchecked;
            }

            public void Detach()
            {
                _selector.SelectionChanged -= OnSelector_SelectionChanged;

                if (_selector.Items is INotifyCollectionChanged collection)
                {
                    collection.CollectionChanged -= OnSelector_CollectionChanged;
                }

                _checkBox.Checked -= OnCheckBox_OnChecked;
                _checkBox.Unchecked -= OnCheckBox_OnUnchecked;
            }

            private void OnSelector_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                update();
            }

            private void OnSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
                update();
            }

            private void update()
            {
                if (_updating)
                {
                    return;
                }

                _updating = true;

                var totalCount = _selector.Items?.Count;

                // Stays null for a Selector that is neither a MultiSelector nor a ListBox, so the
                // box then shows false.
                int? selectedCount = null;
                if (_selector is MultiSelector selector)
                {
                    selectedCount = selector.SelectedItems?.Count;
                }
                else if (_selector is ListBox listBox)
                {
                    selectedCount = listBox.SelectedItems?.Count;
                }

                // Zero selected gives false, all selected gives true, and anything else gives null
                // (indeterminate); for example 3 of 10 gives null and 10 of 10 gives true, while 0
                // of 0 gives false because the zero check comes first.
                var selected = totalCount.HasValue && selectedCount.HasValue
                    ? selectedCount == 0
                        ? false
                        : totalCount.Value == selectedCount.Value ? true : (bool?)null
                    : false;

                // Setting IsChecked raises Checked or Unchecked, but those handlers return while
                // _updating is true, so the selection is not changed back.
                _checkBox.IsChecked = selected;

                _updating = false;
            }

            private void OnCheckBox_OnChecked(object sender, RoutedEventArgs e)
            {
                if (_updating)
                {
                    return;
                }

                _updating = true;

                // The flag is still set here, so the SelectionChanged raised by SelectAll does not
                // run update.
                if (_selector is MultiSelector selector)
                {
                    selector.SelectAll();
                }
                else if (_selector is ListBox listBox)
                {
                    listBox.SelectAll();
                }

                _updating = false;
            }

            private void OnCheckBox_OnUnchecked(object sender, RoutedEventArgs e)
            {
                if (_updating)
                {
                    return;
                }

                _updating = true;

                // As in the checked case, the flag keeps update from running during UnselectAll.
                if (_selector is MultiSelector selector)
                {
                    selector.UnselectAll();
                }
                else if (_selector is ListBox listBox)
                {
                    listBox.UnselectAll();
                }

                _updating = false;
            }
        }
    }
}
