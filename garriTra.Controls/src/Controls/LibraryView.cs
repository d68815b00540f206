/*
 * Lookless control that only carries an ItemTemplate for its default style to use. The static
 * constructor ties it to the style keyed to LibraryView, and the template has no default value.
 */
using System.Windows;

namespace garriTra.Controls.Controls;

public class LibraryView : System.Windows.Controls.Control {
    public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(nameof(ItemTemplate),
        typeof(DataTemplate), typeof(LibraryView),
        new PropertyMetadata(null));

    static LibraryView() {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(LibraryView),
            new FrameworkPropertyMetadata(typeof(LibraryView)));
    }

    public DataTemplate ItemTemplate {
        get => (DataTemplate)GetValue(ItemTemplateProperty);
        set => SetValue(ItemTemplateProperty, value);
    }
}
