/*
 * Keeps a RadComboBox's SelectedItems in step with an observable list attached through the
 * SelectedItemsSource property. When the attached value changes, the change callback registers a
 * behavior instance for the box in a static map keyed by weak references. It then copies the list
 * into the selection and subscribes that instance to the list's CollectionChanged event. Later
 * list changes reach the instance handler, which finds its box by searching the map for itself and
 * applies the added and removed items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Telerik.Windows.Controls;

namespace garriTra.Controls.Behaviors
{
    public sealed class RadComboBoxSelectedItemsBehavior
    {

        public static readonly DependencyProperty SelectedItemsSourceProperty =
            DependencyProperty.RegisterAttached(
                "SelectedItemsSource",
                typeof(IEnumerable),
                typeof(RadComboBoxSelectedItemsBehavior),
                new FrameworkPropertyMetadata(null, OnSelectedItemsSourceChanged)
            );


        /// <summary>
        /// WeakReference does not override Equals, so keys compare by reference and every lookup
        /// scans for a key whose Target equals the box; a collected box leaves an entry with a null
        /// Target.
        /// </summary>
        private static readonly Dictionary<WeakReference, RadComboBoxSelectedItemsBehavior> Behaviors =
            new Dictionary<WeakReference, RadComboBoxSelectedItemsBehavior>();

        private RadComboBoxSelectedItemsBehavior() { }

        public static IEnumerable GetSelectedItemsSource(DependencyObject obj)
        {
            return (IEnumerable)obj.GetValue(SelectedItemsSourceProperty);
        }

        public static void SetSelectedItemsSource(DependencyObject obj, System.Collections.IEnumerable value)
        {
            obj.SetValue(SelectedItemsSourceProperty, value);
        }

        private static void OnSelectedItemsSourceChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
            var box = obj as RadComboBox;

            // Reuses this box's existing key if there is one; with a new key the lookup below
            // misses and a fresh instance is registered.
            var wr = Behaviors.Keys.FirstOrDefault(r =>
                Equals(r.Target, box)) ?? new WeakReference(box);

            RadComboBoxSelectedItemsBehavior rcb;

            Behaviors.TryGetValue(wr, out rcb);

            if (rcb == null)
            {
                rcb = new RadComboBoxSelectedItemsBehavior();
                Behaviors.Add(wr, rcb);
            }

            // detach events when value changed
            if (args.OldValue is INotifyCollectionChanged)
                ((INotifyCollectionChanged)args.OldValue).CollectionChanged -= rcb.OnSelectedItemsCollectionChanged;

            if (box == null)
                return;

            var collectionChanged = GetSelectedItemsSource(box) as INotifyCollectionChanged;

            if (collectionChanged != null)
            {
                // Unsubscribing first keeps the copy back into the source list below from
                // re-entering the handler.
                Detach(box);

                CopyValues(collectionChanged as IList, box.SelectedItems);
                // With single selection and a non-empty source, the box's resulting selection is
                // copied back so both lists hold the same items.
                if (!(bool)box.GetValue(RadComboBox.AllowMultipleSelectionProperty) && (collectionChanged as IList).Count > 0)
                {
                    CopyValues(box.SelectedItems, collectionChanged as IList);
                }

                Attach(box);
            }
            else
            {
                Behaviors.Remove(wr);
                box.SelectedItems.Clear();
            }
        }

        private void OnSelectedItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs eventArgs)
        {
            
            // Finds the box through the map entry whose value is this instance; nothing happens if
            // there is no entry or the box was collected.
            var curr = Behaviors.FirstOrDefault(m => m.Value == this);

            Telerik.Windows.Controls.RadComboBox box = null;

            if (curr.Key != null)
                box = curr.Key.Target as RadComboBox;

            if (box == null)
                return;

            Detach(box);

            var newValues = eventArgs.NewItems;
            var oldValues = eventArgs.OldItems;

            // Add, Remove and Replace carry item lists and are applied one item at a time; Move,
            // and a Reset after Clear() (which has neither list), rebuild the selection from the
            // whole source.
            if ((newValues != null || oldValues != null) && eventArgs.Action != NotifyCollectionChangedAction.Move)
            {
                UpdateValues(newValues, oldValues, box.SelectedItems);
            }
            else
            {
                var srcCollection = GetSelectedItemsSource(box);
                if (srcCollection != null)
                    CopyValues(srcCollection as IList, box.SelectedItems);
            }

            Attach(box);
        }

        /// <summary>
        /// Does nothing without a source, a map entry for the box, or an observable source; Detach
        /// mirrors these checks.
        /// </summary>
        internal static void Attach(Selector e)
        {
            var srcCollection = GetSelectedItemsSource(e);
            if (srcCollection == null)
                return;

            var key = Behaviors.Keys.FirstOrDefault(r =>
                Equals(r.Target, e));

            if (key == null)
            {
                return;
            }

            Behaviors.TryGetValue(key, out RadComboBoxSelectedItemsBehavior rcb);

            if (rcb != null && srcCollection is INotifyCollectionChanged notifySrc)
                notifySrc.CollectionChanged += rcb.OnSelectedItemsCollectionChanged;
        }

        internal static void Detach(Selector e)
        {
            var srcCollection = GetSelectedItemsSource(e);
            if (srcCollection == null)
                return;

            var key = Behaviors.Keys.FirstOrDefault(r =>
                Equals(r.Target, e));

            if (key == null)
                return;

            Behaviors.TryGetValue(key, out RadComboBoxSelectedItemsBehavior rcb);


            if (rcb != null && srcCollection is INotifyCollectionChanged notifySrc)
                notifySrc.CollectionChanged -= rcb.OnSelectedItemsCollectionChanged;
        }

        /// <summary>
        /// Each change is queued on the current thread's dispatcher, so it runs after the handler
        /// has re-attached; adds are queued before removes, so Replace of A by B adds B and then
        /// removes A.
        /// </summary>
        internal static void UpdateValues(IList newValues, IList oldValues, IList selectedItems)
        {
            if (newValues != null)
            {
                foreach (var newItem in newValues)
                {
                    Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                    {
                        if (!selectedItems.Contains(newItem))
                            selectedItems.Add(newItem);
                    }));
                }
            }

            if (oldValues != null)
            {
                foreach (var oldItem in oldValues)
                {
                    Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                    {
                        if (selectedItems.Contains(oldItem))
                            selectedItems.Remove(oldItem);
                    }));
                }
            }
        }

        /// <summary>
        /// If either list is null, dest is left as is; the ToList snapshot keeps adds to dest from
        /// disturbing the enumeration.
        /// </summary>
        private static void CopyValues(IList souce, IList dest)
        {
            if (souce == null || dest == null)
                return;
            
            dest.Clear();
            
            foreach (var item in souce.OfType<Object>().ToList())
            {
                dest.Add(item);            
            }
        }
    }
}
