/*
 * Picks the WPF data template for a binding group by building the resource key
 * "<Type>TaskTemplate" from the group's Type and looking it up from the container element.
 */
using System.Windows;
using System.Windows.Controls;
using garriTra.Plugins.SmartDiagram.Models.BindingGroups;

namespace garriTra.Plugins.SmartDiagramLibrary.Helpers
{
    public class BindingGroupDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item stays null and yields no template, but an item of any other type makes
            // this direct cast throw.
            var bindingGroup = (IBindingGroup)item;
            if (bindingGroup != null)
            {
                string resourceKey = $"{bindingGroup.Type}TaskTemplate";
                // FindResource throws when no such key exists.
                return (DataTemplate)((FrameworkElement)container)?.FindResource(resourceKey);
            }
            return null;
        }
    }
}
