namespace garriTra.Themes.Core.Controls.Helper
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Helper class adding possibility to pass strings for initializing grid rows and columns
    /// </summary>
    /// <example>
    /// <![CDATA[
    /// local:GridHelper.Columns="Auto * Auto"
    /// local:GridHelper.Rows="Auto * Auto"
    /// ]]>
    /// </example>
    public static class GridHelper
    {
        /// <summary>
        /// The columns property.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.RegisterAttached(
            "Columns", typeof(string), typeof(GridHelper), new PropertyMetadata(null, OnUpdateColumns));

        /// <summary>
        /// The rows property.
        /// </summary>
        public static readonly DependencyProperty RowsProperty = DependencyProperty.RegisterAttached("Rows",
            typeof(string), typeof(GridHelper), new PropertyMetadata(null, OnUpdateRows));

        /// <summary>
        /// Sets the columns.
        /// </summary>
        /// <param name="element">The dependency object.</param>
        /// <param name="value">The value.</param>
        public static void SetColumns(DependencyObject element, string value)
        {
            element.SetValue(ColumnsProperty, value);
        }

        /// <summary>
        /// Gets the columns.
        /// </summary>
        /// <param name="element">The dependency object.</param>
        /// <returns>The columns.</returns>
        public static string GetColumns(DependencyObject element)
        {
            return (string)element.GetValue(ColumnsProperty);
        }

        /// <summary>
        /// Sets the rows.
        /// </summary>
        /// <param name="element">The dependency object.</param>
        /// <param name="value">The value.</param>
        public static void SetRows(DependencyObject element, string value)
        {
            element.SetValue(RowsProperty, value);
        }

        /// <summary>
        /// Gets the rows.
        /// </summary>
        /// <param name="element">The dependency object.</param>
        /// <returns>The rows.</returns>
        public static string GetRows(DependencyObject element)
        {
            return (string)element.GetValue(RowsProperty);
        }

        /// <summary>
        /// Rebuilds the grid's column definitions whenever the attached Columns text changes. Each
        /// call starts from an empty collection, so columns declared by other means are replaced.
        /// </summary>
        private static void OnUpdateColumns(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a Grid with a string value is handled. Setting the value to null, or attaching
            // it to any other element, leaves the existing definitions untouched.
            if (!(d is Grid grid) || !(e.NewValue is string newValue))
            {
                return;
            }

            grid.ColumnDefinitions.Clear();
            foreach (var length in ParseToGridLengthCollection(newValue))
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = length });
            }
        }

        /// <summary>
        /// Same as the column handler, but for row heights.
        /// </summary>
        private static void OnUpdateRows(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is Grid grid) || !(e.NewValue is string newValue))
            {
                return;
            }

            grid.RowDefinitions.Clear();

            foreach (var length in ParseToGridLengthCollection(newValue))
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = length });
            }
        }

        /// <summary>
        /// Splits on single spaces, so "Auto * 2*" yields three lengths. Two spaces in a row give
        /// an empty token, which becomes its own entry.
        /// </summary>
        private static IEnumerable<GridLength> ParseToGridLengthCollection(string columns)
        {
            var converter = new GridLengthConverter();

            // The converter runs twice per token. A token it cannot parse throws rather than
            // falling back to Auto.
            return columns.Split(' ').Select(column =>
                converter.ConvertFromString(column) is GridLength
                    ? (GridLength)converter.ConvertFromString(column)
                    : GridLength.Auto);
        }
    }
}
