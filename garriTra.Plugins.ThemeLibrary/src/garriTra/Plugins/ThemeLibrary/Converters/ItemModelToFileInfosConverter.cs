/*
 * Converts an ItemModel's FileUrl map into an ObservableCollection of ContentFileInfo for WPF
 * binding, one entry per key in sorted key order. Display names come from an optional
 * ResourceManager passed as the converter parameter.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows.Data;
using garriTra.Models.Content;
using garriTra.Plugins.ThemeLibrary.Models;

namespace garriTra.Plugins.ThemeLibrary.Converters
{
    public class ItemModelToFileInfosConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var fileInfos = new ObservableCollection<ContentFileInfo>();
            var itemModel = value as ItemModel;
            // A null or non-ItemModel value, or a null FileUrl, yields an empty collection rather
            // than null.
            if (itemModel == null || itemModel.FileUrl == null) return fileInfos;

            // Any other parameter type leaves each Name null through the null-conditional lookup.
            var resourceManager = parameter as ResourceManager;

            var keys = itemModel.FileUrl.Keys.ToList();
            // Keys are sorted with their default comparer, so the entry order is fixed whatever
            // order the map returns.
            keys.Sort();
            foreach (var key in keys)
            {
                var fileUrl = itemModel.FileUrl[key];
                var fileInfo = new ContentFileInfo
                {
                    Key = key,
                    Name = resourceManager?.GetString($"PresentationCategory_{key}"),
                    FileUrl = fileUrl,
                    Id = itemModel.Id
                };
                fileInfos.Add(fileInfo);
            }
            
            return fileInfos;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way binding is supported.
            return null;
        }
    }
}
