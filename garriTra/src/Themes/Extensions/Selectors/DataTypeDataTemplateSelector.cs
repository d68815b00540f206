/*
 * Picks a DataTemplate for a data item by looking up a resource whose key is built from the item's
 * runtime type name, searching upward from the container element.
 */
using System.Windows;
using System.Windows.Controls;
using garriTra.Helpers.TextHelper;

namespace garriTra.Themes.Extensions.Selectors
{
    public class DataTypeDataTemplateSelector : DataTemplateSelector
    {
        public const string DefaultTrimSuffix = "ViewModel";

        public string Prefix
        {
            get => _prefix;
            set => _prefix = value;
        }

        public string TrimSuffix
        {
            get => _trimSuffix;
            set => _trimSuffix = value;
        }

        /// <summary>
        /// Returns null when item is null or container isn't a FrameworkElement. FindResource
        /// throws if no resource has the key, and a resource that isn't a DataTemplate gives null
        /// through the as cast.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element;
            // Resource key is Prefix plus the type name with TrimSuffix trimmed from its end, e.g.
            // prefix "Tpl" and ThemeSettingsViewModel give "TplThemeSettings".
            return item != null && (element = container as FrameworkElement) != null
                ? element.FindResource(string.Concat(Prefix ?? string.Empty, item.GetType().Name.TrimEnd(TrimSuffix))) as DataTemplate
                : null;
        }

        /// <summary>
        /// Sets the default suffix so XAML only needs to set Prefix; a null Prefix counts as empty.
        /// </summary>
        public DataTypeDataTemplateSelector()
        {
            _trimSuffix = DefaultTrimSuffix;
        }

        private string _prefix;

        private string _trimSuffix;
    }
}
