/*
 * Binding group whose value combines a Value part with primary and secondary colors. Instead of
 * watching the combined object, it subscribes to each non-null part. PopulateValue then gives each
 * item the part that matches its ParentType.
 */
using System;
using System.Runtime.Serialization;
using garriTra.Plugins.SmartDiagram.Models.Bindings;

namespace garriTra.Plugins.SmartDiagram.Models.BindingGroups
{
    [DataContract]
    public class BindingGroupWithColorValue : BindingGroup<BindingColorValue>
    {
        public BindingGroupWithColorValue()
        {
            Type = BindingGroupType.ColorValue;
        }

        /// <summary>
        /// InitialValue is dereferenced without a check, so it must be set before this runs.
        /// UnbindValue must see the same parts to detach the handlers.
        /// </summary>
        public override void BindValue()
        {
            if (InitialValue.Value != null)
            {
                InitialValue.Value.PropertyChanged += o_PropertyChanged;
            }
            if (InitialValue.PrimaryColor != null)
            {
                InitialValue.PrimaryColor.PropertyChanged += o_PropertyChanged;
            }
            if (InitialValue.SecondaryColor != null)
            {
                InitialValue.SecondaryColor.PropertyChanged += o_PropertyChanged;
            }
        }

        public override void UnbindValue()
        {
            if (InitialValue.Value != null)
            {
                InitialValue.Value.PropertyChanged -= o_PropertyChanged;
            }
            if (InitialValue.PrimaryColor != null)
            {
                InitialValue.PrimaryColor.PropertyChanged -= o_PropertyChanged;
            }
            if (InitialValue.SecondaryColor != null)
            {
                InitialValue.SecondaryColor.PropertyChanged -= o_PropertyChanged;
            }
        }

        public override void PopulateValue()
        {
            var value = InitialValue;
            if (BindingItems == null || value == null) return;

            foreach (var item in BindingItems)
            {
                // Color items get only PrimaryColor, ColorValue items get the whole value, Value
                // items get the Value part, and Icon items get nothing. For example, a
                // SecondaryColor change brings new data only to ColorValue items. Any other type
                // throws.
                switch (item.ParentType)
                {
                    case BindingGroupType.Color:
                        item.PopulateValue(value.PrimaryColor);
                        break;
                    case BindingGroupType.ColorValue:
                        item.PopulateValue(value);
                        break;
                    case BindingGroupType.Value:
                        item.PopulateValue(value.Value);
                        break;
                    case BindingGroupType.Icon:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
