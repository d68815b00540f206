/*
 * Builds the list of downloadable files shown for an item. Each URL in the item's FileUrl map
 * becomes an ItemFile, sorted by key, with the preview entry left out. Titles come from a
 * ResourceManager passed as the converter parameter. Binding is one way, because ConvertBack
 * returns null.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using garriTra.Models.Content;

namespace garriTra.Models.Converters
{
    public class ItemModelToItemFilesConverter : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var itemFiles = new ObservableCollection<ItemFile>();
            var itemModel = value as ItemModel;
            // A missing item or URL map yields an empty collection, not null.
            if (itemModel?.FileUrl == null)
                return itemFiles;

            var resourceManager = parameter as ResourceManager;
            var id = itemModel.Id;
            // Keys sort by the default string comparer, so keys zip, preview and pdf end up as
            // pdf, then zip.
            var fileUrlPairs = itemModel.FileUrl.Keys.OrderBy(s => s).ToList();
            fileUrlPairs.Remove("preview"); //不显示预览图
            // A null ResourceManager, or a missing or blank resource string, falls back to the key
            // itself as the title.
            return new ObservableCollection<ItemFile>(
                from key in fileUrlPairs
                let url = itemModel.FileUrl[key]
                let title = resourceManager?.GetString(key)
                select new ItemFile(id, key, string.IsNullOrWhiteSpace(title) ? key : title, url));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
