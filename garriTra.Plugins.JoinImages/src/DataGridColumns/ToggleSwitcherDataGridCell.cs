/*
 * Makes a DataGrid cell take over as its grid's current cell and take keyboard focus when it is
 * double-clicked or Enter is pressed on it. The owning grid is found by walking up the visual
 * tree. The focus overrides other than OnGotKeyboardFocus only forward to the base class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace garriTra.Plugins.JoinImages.DataGridColumns;

public class ToggleSwitcherDataGridCell : DataGridCell
{
    /// <summary>
    /// Walks visual parents from this cell until a DataGrid is reached; returns null when the cell
    /// is not yet inside a grid's visual tree.
    /// </summary>
    private DataGrid OwnerDataGrid
    {
        get
        {
            DependencyObject parent = this;
            while (parent != null && !(parent is DataGrid))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent as DataGrid;
        }
    }

    /// <summary>
    /// Setting CurrentCell before Focus makes the grid treat this cell as current when focus
    /// arrives; with no owner grid, only focus is requested.
    /// </summary>
    public void TrySwitchToCellEditMode() {
            // Switched focused cell to this cell
            var owner = OwnerDataGrid;
            if (owner != null)
            {
                owner.CurrentCell = new DataGridCellInfo(this);
            }

            // Set focus to this cell
            Focus();
        }

    protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
    {
        base.OnMouseDoubleClick(e);

        TrySwitchToCellEditMode();
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        base.OnPreviewKeyDown(e);

        // Marking Enter handled stops it from reaching the grid's own Enter handling after the
        // cell has been made current.
        if (e.Key == Key.Enter)
        {
            TrySwitchToCellEditMode();
            e.Handled = true;
        }
    }

    protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e) { }

    protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
        base.OnPreviewGotKeyboardFocus(e);
    }

    protected override void OnPreviewLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
        base.OnPreviewLostKeyboardFocus(e);
    }
}
