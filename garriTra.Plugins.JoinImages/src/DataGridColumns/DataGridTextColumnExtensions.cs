/*
 * Defines an attached property that holds a Binding and, when it is set on a
 * ToggleSwitcherDataGridTextColumn, copies that Binding into the column's ClipboardContentBinding,
 * so the clipboard binding can be set through an attached setter such as in XAML. On any other
 * object the value is only stored and logged. Also declares the ExecutionSequence enum.
 */
using System.Windows;
using System.Windows.Data;

namespace garriTra.Plugins.JoinImages.DataGridColumns;

public static class DataGridTextColumnExtensions
{
    #region ClipboardBinding

    public static readonly
        DependencyProperty ClipboardBindingProperty =
            DependencyProperty.RegisterAttached(
                "ClipboardBinding",
                typeof(Binding),
                typeof(DataGridTextColumnExtensions),
                new PropertyMetadata(null, OnClipboardBindingChanged));

    public static Binding GetClipboardBinding(DependencyObject element)
    {
        return (Binding)element.GetValue(ClipboardBindingProperty);
    }

    public static void SetClipboardBinding(DependencyObject element, Binding value)
    {
        element.SetValue(ClipboardBindingProperty, value);
    }

    /// <summary>
    /// Runs on every change, including a reset to null, which clears the column's
    /// ClipboardContentBinding; non-column targets get only the debug line.
    /// </summary>
    private static void OnClipboardBindingChanged(DependencyObject d,
        DependencyPropertyChangedEventArgs e)
    {
        System.Diagnostics.Debug.WriteLine($"OnClipboardBindingChanged called: {e.NewValue}");

        if (d is ToggleSwitcherDataGridTextColumn column)
        {
            column.ClipboardContentBinding = (Binding)e.NewValue;
        }
    }

    #endregion
}

public enum ExecutionSequence
{
    BeforeValueConverter,
    AfterValueConverter
}
