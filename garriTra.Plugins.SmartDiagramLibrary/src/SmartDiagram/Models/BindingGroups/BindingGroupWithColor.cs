/*
 * Group of type Color that shares one BindingColor value among its items through the base binding
 * logic.
 */
using garriTra.Plugins.SmartDiagram.Models.Bindings;

namespace garriTra.Plugins.SmartDiagram.Models.BindingGroups
{
    public class BindingGroupWithColor : BindingGroup<BindingColor>
    {
        public BindingGroupWithColor()
        {
            Type = BindingGroupType.Color;
        }
    }
}
