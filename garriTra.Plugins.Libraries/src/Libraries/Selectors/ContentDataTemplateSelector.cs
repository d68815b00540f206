/*
 * Picks the data template for items shown inside a LibraryView: content items get the view's own
 * ItemTemplate, embedded advertisements get a template looked up by resource key, and anything
 * else falls back to the default selection.
 */
using System.Windows;
using System.Windows.Controls;
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Controls;
using MahApps.Metro.Controls;

namespace garriTra.Plugins.Libraries.Selectors
{
    public class ContentDataTemplateSelector : DataTemplateSelector
    {
        public string EmbedAdvertisementDataTemplateName { get; set; } = "DataTemplates.LibraryView.Advertisement.Embed";

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var libraryView = container.TryFindParent<LibraryView>();
            // Outside a LibraryView there is no template source, so the default selection is used.
            if (libraryView == null) return base.SelectTemplate(item, container);

            // An item that is both content and advertisement gets ItemTemplate, because this check
            // runs first.
            if (item is IContent) return libraryView.ItemTemplate;
            // Yields null if the key is not found or the resource is not a DataTemplate.
            if (item is IContentAdvertisement) return libraryView.TryFindResource(EmbedAdvertisementDataTemplateName) as DataTemplate;

            return base.SelectTemplate(item, container);
        }
    }
}
