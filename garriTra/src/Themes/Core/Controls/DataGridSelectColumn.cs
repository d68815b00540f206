/*
 * Turns a DataGrid column into a row-selection column of check boxes. Each cell check box is
 * two-way bound to IsSelected on its row, or on the cell itself when the grid selects cells, so
 * ticking a box selects and selecting ticks the box. A header check box selects or unselects
 * everything on click. It also listens to the grid's SelectionChanged to show whether all, some or
 * none of the items are selected. Both check box styles come through one-way bindings to
 * SelectColumnHelper attached properties set on the column.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using MahApps.Metro.Controls;
using garriTra.Themes.Core.Controls.Helper;


namespace garriTra.Themes.Core.Controls
{
    public class DataGridSelectColumn : DataGridBoundColumn, ISelectColumn
    {
        /// <summary>
        /// Created once in the constructor and also used as the column Header, so the handlers act
        /// on the same instance the grid displays.
        /// </summary>
        private readonly CheckBox _headerCheckBox;


        public DataGridSelectColumn()
        {
            CheckBox checkBox = new CheckBox();
            // Click is raised only for user toggles, not for assigning IsChecked, so the header
            // updates made in DataGrid_SelectionChanged do not trigger select-all again.
            checkBox.Click += HeaderCheckBox_Checked;
            // Grid wiring waits for Loaded because the constructor runs before the column belongs
            // to any grid.
            checkBox.Loaded += HeaderCheckBox_Loaded;

            _headerCheckBox = checkBox;
            Header = checkBox;

            // TryFindResource yields null when the key is absent, which leaves CellStyle unset.
            CellStyle = Application.Current.TryFindResource("MahApps.Metro.Styles.SelectColumn") as Style;
        }


        public CheckBox HeaderCheckBox => _headerCheckBox;


        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            return GenerateCheckBoxElement(cell);
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            return GenerateCheckBoxElement(cell);
        }

        /// <summary>
        /// Focuses the check box and returns its current state, which the DataGrid keeps as the
        /// cell's unedited value; an editor that is not a CheckBox gives null.
        /// </summary>
        protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            var editor = editingElement as CheckBox;

            if (editor != null)
            {
                editor.Focus();

                return editor.IsChecked;
            }

            return null;
        }

        /// <summary>
        /// Left empty because cell check boxes follow selection through their own binding rather
        /// than the column's Binding, so there is nothing to refresh.
        /// </summary>
        protected override void RefreshCellContent(FrameworkElement element, string propertyName)
        {
        }


        private void HeaderCheckBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing makes this setup run once, even if the header is unloaded and loaded
            // again.
            HeaderCheckBox.Loaded -= HeaderCheckBox_Loaded;

            var headerCheckBox = HeaderCheckBox;

            headerCheckBox.SetBinding(FrameworkElement.StyleProperty, new Binding
            {
                Source = this,
                Path = new PropertyPath(SelectColumnHelper.HeaderCheckBoxStyleProperty),
                Mode = BindingMode.OneWay
            });

            // Removing before adding keeps exactly one SelectionChanged subscription.
            DataGridOwner.SelectionChanged -= DataGrid_SelectionChanged;
            DataGridOwner.SelectionChanged += DataGrid_SelectionChanged;
        }

        private void HeaderCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (DataGridOwner == null)
            {
                return;
            }

            // The handler is detached during SelectAll/UnselectAll so the selection events they
            // raise do not overwrite the state the user just chose; it is reattached afterwards.
            DataGridOwner.SelectionChanged -= DataGrid_SelectionChanged;

            if (HeaderCheckBox.IsChecked == true)
            {
                DataGridOwner.SelectAll();
            }
            else if (HeaderCheckBox.IsChecked == false)
            {
                DataGridOwner.UnselectAll();
            }
            DataGridOwner.SelectionChanged += DataGrid_SelectionChanged;
        }

        /// <summary>
        /// Maps the selection count to the tri-state header: 5 of 5 gives true, 3 of 5 gives null
        /// (indeterminate) and 0 of 5 gives false. An empty grid is 0 of 0, which matches the first
        /// test and gives true.
        /// </summary>
        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var dataGrid = sender as DataGrid;
            if (dataGrid != null)
            {
                var selectedItemCount = dataGrid.SelectedItems.Count;
                var totalItemCount = dataGrid.Items.Count;

                if (selectedItemCount == totalItemCount)
                {
                    HeaderCheckBox.IsChecked = true;
                }
                else if (selectedItemCount > 0)
                {
                    HeaderCheckBox.IsChecked = null;
                }
                else
                {
                    HeaderCheckBox.IsChecked = false;
                }

            }
        }

        private FrameworkElement GenerateCheckBoxElement(DataGridCell cell)
        {
            // Reusing the check box already in the cell lets the display and editing modes share
            // one element, so entering edit mode does not rebuild it.
            if (cell.HasContent && cell.Content is CheckBox existingCheckBox)
            {
                return existingCheckBox;
            }

            var checkBox = new CheckBox();

            checkBox.SetBinding(FrameworkElement.StyleProperty, new Binding
            {
                Source = this,
                Path = new PropertyPath(SelectColumnHelper.CellCheckBoxStyleProperty),
                Mode = BindingMode.OneWay
            });

            // With FullRow selection the row carries IsSelected; otherwise each cell does. Both
            // types have a property named IsSelected, so one binding path serves either source.
            FrameworkElement selectedCell = DataGridOwner.SelectionUnit == DataGridSelectionUnit.FullRow ?
                (FrameworkElement)cell.TryFindParent<DataGridRow>() :
                cell;

            // If no parent row is found, the box is returned without any selection binding.
            if (selectedCell != null)
            {
                checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding(DataGridRow.IsSelectedProperty.Name)
                {
                    Source = selectedCell,
                    Mode = BindingMode.TwoWay,
                });
            }

            return checkBox;
        }


        #region Static Helpers

        /// <summary>
        /// Copies the value from source to target.
        /// If the source holds its default value, the target value is cleared instead.
        /// </summary>
        internal static bool SyncDependencyProperty
            (
                DependencyObject source,
                DependencyObject target,
                DependencyProperty sourcePropertyId,
                DependencyProperty targetPropertyId
            )
        {
            // Returns false when the target was cleared rather than set, so callers can tell the
            // two outcomes apart.
            if (IsDefault(source, sourcePropertyId))
            {
                target.ClearValue(targetPropertyId);
                return false;
            }

            target.SetValue(targetPropertyId, source.GetValue(sourcePropertyId));
            return true;
        }

        private static bool IsDefault(DependencyObject destination, DependencyProperty destinationProperty)
        {
            // Check that the destination is the default (can't rely on equaling the default value in case of an override)...
            var dependencyPropertyValueSource = DependencyPropertyHelper.GetValueSource(destination, destinationProperty);
            return (dependencyPropertyValueSource.BaseValueSource == BaseValueSource.Default);
        }

        #endregion

    }
}
