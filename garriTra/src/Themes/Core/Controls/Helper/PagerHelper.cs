/*
 * Attached property that carries the list of page sizes a pager can offer, with 60, 120 and 180 as
 * the default choices.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace garriTra.Themes.Core.Controls.Helper
{
    public static class PagerHelper
    {
        /// <summary>
        /// The default collection is one instance held by the metadata, so every element without
        /// its own value gets that same object back from GetPageSizeOptions.
        /// </summary>
        public static readonly DependencyProperty PageSizeOptionsProperty =
            DependencyProperty.RegisterAttached(
                "PageSizeOptions",
                typeof(ObservableCollection<int>),
                typeof(PagerHelper),
                new UIPropertyMetadata(
                    new ObservableCollection<int>
                    {
                        60,
                        120,
                        180
                    }));

        public static ObservableCollection<int> GetPageSizeOptions(DependencyObject dependencyObject)
        {
            return (ObservableCollection<int>) dependencyObject.GetValue(PageSizeOptionsProperty);
        }

        public static void SetPageSizeOptions(DependencyObject dependencyObject, ObservableCollection<int> pageSizeOptions)
        {
            dependencyObject.SetValue(PageSizeOptionsProperty, pageSizeOptions);
        }
    }
}
