/*
 * Picks the template for a combo box entry by checking whether its container sits inside a
 * ComboBoxItem, telling drop-down rows apart from the selected-value area.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;

namespace garriTra.Client.Helpers
{
    public class AreaCodeItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DropDownTemplate { get; set; }
        public DataTemplate SelectedTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Only entries in the opened list are wrapped in a ComboBoxItem, so a null here means
            // the closed box's display.
            var parentListBoxItem = TreeHelper.TryFindParent<ComboBoxItem>(container);
            if (parentListBoxItem != null)
            {
                return DropDownTemplate;
            }
            else
            {
                return SelectedTemplate;
            }
        }
    }
}
