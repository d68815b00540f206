/*
 * Selects every shape bound to an icon item in PowerPoint; the value passed in is ignored and the
 * parameter class holds no settings.
 */
using System;
using System.Linq;
using garriTra.Plugins.SmartDiagram.Models.BindingGroups;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.SmartDiagram.Models.BindingItems
{
    public class BindingItemWithIconParameter
    {
    }

    public class BindingItemWithIcon : BindingItem<BindingItemWithIconParameter>
    {
        public BindingItemWithIcon()
        {
            Type = BindingItemType.Icon;
            ParentType = BindingGroupType.Icon;
        }

        public override void PopulateValue(object value)
        {
            if (BindingShapes == null) return;

            // msoTrue on the first shape replaces the current selection; msoFalse in the loop adds
            // each shape to it, so all bound shapes end up selected.
            var shape = BindingShapes.FirstOrDefault();
            shape?.Select(MsoTriState.msoTrue);

            foreach (var bindingShape in BindingShapes)
            {
                bindingShape.Select(MsoTriState.msoFalse);
            }
        }
    }
}
