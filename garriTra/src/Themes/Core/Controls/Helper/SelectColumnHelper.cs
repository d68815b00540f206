/*
 * Attached Style properties for the header and cell checkboxes of a select column. Both default to
 * a themed style looked up once in the application's resources and cached in a static field.
 * Templates or styles can read these values from the element they are set on.
 */
namespace garriTra.Themes.Core.Controls.Helper
{
    using System.Windows;

    public static class SelectColumnHelper
    {
        /// <summary>
        /// The default is read when the class's static fields are first set up, which calls
        /// DefaultCheckBoxStyle, so the application and its resource dictionary must exist by the
        /// time this class is first used.
        /// </summary>
        public static readonly DependencyProperty HeaderCheckBoxStyleProperty =
            DependencyProperty.RegisterAttached(
                "HeaderCheckBoxStyle",
                typeof(Style),
                typeof(SelectColumnHelper),
                new PropertyMetadata(DefaultCheckBoxStyle, PresentationProperty_OnChanged));

        public static readonly DependencyProperty CellCheckBoxStyleProperty =
            DependencyProperty.RegisterAttached(
                "CellCheckBoxStyle",
                typeof(Style),
                typeof(SelectColumnHelper),
                new PropertyMetadata(DefaultCheckBoxStyle, DataContextProperty_OnChanged));

        private static Style defaultCheckBoxStyle;

        /// <summary>
        /// FindResource throws if the key is not found; when the resource is found but is not a
        /// Style, the result is null, which is not cached, so the lookup runs again on the next
        /// call.
        /// </summary>
        public static Style DefaultCheckBoxStyle =>
            defaultCheckBoxStyle ??
            (defaultCheckBoxStyle = Application.Current.FindResource("CheckBoxThemed_DataGrid") as Style);

        public static void SetHeaderCheckBoxStyle(DependencyObject element, Style value)
        {
            element.SetValue(HeaderCheckBoxStyleProperty, value);
        }

        public static Style GetHeaderCheckBoxStyle(DependencyObject element)
        {
            return (Style) element.GetValue(HeaderCheckBoxStyleProperty);
        }

        public static void SetCellCheckBoxStyle(DependencyObject element, Style value)
        {
            element.SetValue(CellCheckBoxStyleProperty, value);
        }

        public static Style GetCellCheckBoxStyle(DependencyObject element)
        {
            return (Style) element.GetValue(CellCheckBoxStyleProperty);
        }

        private static void DataContextProperty_OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        private static void PresentationProperty_OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
