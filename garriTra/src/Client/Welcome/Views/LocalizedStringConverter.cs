using System;
using System.Globalization;
using System.Windows.Data;
using garriTra.Themes.Core;

namespace garriTra.Client.Welcome.Views
{
    /// <summary>
    /// Shows the localized text of a resource key (GuideItem.TitleKey and ContentKey).
    /// </summary>
    public class LocalizedStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string key ? LocalizationManager.GetString(key) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
