/*
 * Links one shared value to a collection of binding items so that edits to the value are pushed
 * into PowerPoint shapes. Populate hands each item the root shape and records that shape's parent
 * as the slide. BindValue then subscribes to the value's change events, and each change calls
 * PopulateValue, which passes InitialValue to every item. UnbindValue must mirror BindValue,
 * because two BindValue calls attach the handler twice. Cleanup releases the items and empties the
 * collection.
 */
using System.Diagnostics.CodeAnalysis;
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using garriTra.Plugins.SmartDiagram.Models.BindingItems;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.SmartDiagram.Models.BindingGroups
{
    [DataContract]
    public abstract class BindingGroup<TValue> : ViewModelBase, IBindingGroup where TValue : ViewModelBase
    {
        private int _index;
        private TValue _initialValue;
        private object _parentSlide;
        private BindingGroupType _type;
        [SuppressMessage("ReSharper", "DoNotCallOverridableMethodsInConstructor")]
        protected BindingGroup()
        {
            // Starts empty so Populate and PopulateValue can iterate before any item is added.
            BindingItems = new ObservableCollection<IBindingItem>();
        }
        [DataMember]
        public TValue InitialValue { get { return _initialValue; } set { Set(() => InitialValue, ref _initialValue, value); } }
        [DataMember]
        public int Index { get { return _index; } set { Set(() => Index, ref _index, value); } }
        [DataMember]
        public BindingGroupType Type {get { return _type; } set { Set(() => Type, ref _type, value); }}

        /// <summary>
        /// This is the enum name of Type; for example, BindingGroupType.Color gives "Color".
        /// </summary>
        public string DisplayName => Type.ToString();

        public object ParentSlide { get { return _parentSlide; } set { Set(() => ParentSlide, ref _parentSlide, value); } }
        [DataMember]
        public ObservableCollection<IBindingItem> BindingItems { get; set; }
        public virtual void Populate(Shape rootShape)
        {
            foreach (var item in BindingItems)
            {
                item.Populate(rootShape);
            }
            ParentSlide = rootShape.Parent;
        }

        public virtual void BindValue()
        {
            if (InitialValue != null)
            {
                // Any property change on the value re-pushes the whole value, because the handler
                // ignores which property changed.
                InitialValue.PropertyChanged += o_PropertyChanged;
            }
        }

        internal void o_PropertyChanged(object o, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            PopulateValue();
        }

        public virtual void UnbindValue()
        {
            if (InitialValue != null)
            {
                InitialValue.PropertyChanged -= o_PropertyChanged;
            }
        }

        public virtual void PopulateValue()
        {
            if (BindingItems != null)
            {
                foreach (var item in BindingItems)
                {
                    item.PopulateValue(InitialValue);
                }
            }
        }

        public override void Cleanup()
        {
            if (BindingItems != null)
            {
                foreach (var item in BindingItems)
                {
                    item.Cleanup();
                }
                // Items are cleaned before the collection is cleared, so each one still receives
                // its own Cleanup call.
                BindingItems.Clear();
            }
            base.Cleanup();
        }
    }
}
