/*
 * Builds a LiveCharts series collection from a part-size node whose children are all detail sizes.
 * Each child becomes one stacked row series, so the children share a single bar. Any other input
 * returns null.
 */
using garriTra.Helpers.FileSystemHelper;
using garriTra.Plugins.FileAnalytics.Models;
using LiveCharts;
using LiveCharts.Wpf;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace garriTra.Plugins.FileAnalytics.Converters
{
    public class PartSizeToStackRowSeriesConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This tests the direct children, whereas the labels converter tests the
            // grandchildren.
            if (value is IOpenXmlPartSize src && src.Children?.All(size => size is OpenXmlDetailPartSize) == true)
            {
                var collection = new SeriesCollection();
                // Each series holds one value, the child's Size cast to long. With
                // StackMode.Percentage the rows split one bar by share: sizes 300 and 100 draw as
                // 75% and 25%. The data labels still show the raw size through GetSizeSuffix.
                collection.AddRange(src.Children.Select(size => new StackedRowSeries()
                {
                    Title = size.Name,
                    Values = new ChartValues<long>()
                    {
                        (long)size.Size
                    },
                    MaxRowHeight = 16,
                    RowPadding = 0,
                    DataLabels = true,
                    StackMode = StackMode.Percentage,
                    LabelPoint = point => FileHelper.GetSizeSuffix((long)point.X, 1),
                }));

                return collection;
            };
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
