/*
 * Extends DataGridTextColumn with change callbacks for ElementStyle and a new ToggleElementStyle
 * dependency property. The static constructor overrides ElementStyle's metadata for this type
 * only, so base DataGridTextColumn instances are unaffected. Both callbacks write only a debug
 * line, so setting either style changes nothing else on the column here.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Plugins.JoinImages.DataGridColumns;

public class ToggleSwitcherDataGridTextColumn : DataGridTextColumn
{
    static ToggleSwitcherDataGridTextColumn()
    {
        // The override keeps a null default style and adds the callback; it runs once before any
        // instance of this type exists.
        ElementStyleProperty.OverrideMetadata(typeof(ToggleSwitcherDataGridTextColumn),
            new FrameworkPropertyMetadata(default(Style), OnElementStyleChanged));
    }

    private static void OnElementStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        Debug.WriteLine($"OnElementStyleChanged called: ElementStyle={e.NewValue}");
    }

    #region ToggleElementStyle

    public Style ToggleElementStyle
    {
        get => (Style)GetValue(ToggleElementStyleProperty);
        set => SetValue(ToggleElementStyleProperty, value);
    }

    public static readonly DependencyProperty ToggleElementStyleProperty =
        DependencyProperty.Register(nameof(ToggleElementStyle), typeof(Style),
            typeof(ToggleSwitcherDataGridTextColumn), new FrameworkPropertyMetadata(default(Style),
                propertyChangedCallback: OnToggleElementStyleChanged));

    private static void OnToggleElementStyleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        Debug.WriteLine($"OnToggleElementStyleChanged called: ToggleElementStyle={e.NewValue}");
    }

    #endregion
}
