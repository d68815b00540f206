/*
 * Group of type Value that shares one BindingValue among its items with the unchanged base binding
 * behavior.
 */
using garriTra.Plugins.SmartDiagram.Models.Bindings;

namespace garriTra.Plugins.SmartDiagram.Models.BindingGroups
{
    public class BindingGroupWithValue : BindingGroup<BindingValue>
    {
        public BindingGroupWithValue()
        {
            Type = BindingGroupType.Value;
        }

    }
}
