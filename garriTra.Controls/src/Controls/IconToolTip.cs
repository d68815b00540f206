/*
 * Lookless control with no visuals of its own. The static constructor points DefaultStyleKey at
 * this type, so WPF applies the default style keyed to IconToolTip. It exposes icon geometry for a
 * template part named Icon of type Path, and a corner radius.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace garriTra.Controls.Controls;

using Geometry = System.Windows.Media.Geometry;

[TemplatePart(Name = "Icon", Type = typeof(Path))]
public class IconToolTip : System.Windows.Controls.Control {
    public static readonly DependencyProperty IconDataProperty =
        DependencyProperty.Register(nameof(IconData), typeof(Geometry), typeof(IconToolTip),
            new PropertyMetadata(null));

    /// <summary>
    /// A default CornerRadius has all four corners at zero, so corners stay square unless this is
    /// set.
    /// </summary>
    public static readonly DependencyProperty CornerRadiusProperty =
        DependencyProperty.Register(nameof(CornerRadius), typeof(CornerRadius), typeof(IconToolTip),
            new PropertyMetadata(new CornerRadius()));

    static IconToolTip() {
        DefaultStyleKeyProperty.OverrideMetadata(typeof(IconToolTip),
            new FrameworkPropertyMetadata(typeof(IconToolTip)));
    }

    /// <summary>
    /// Null by default, so the Icon path draws nothing until geometry is supplied.
    /// </summary>
    [System.ComponentModel.Bindable(true)]
    public Geometry IconData {
        get => (Geometry)GetValue(IconDataProperty);
        set => SetValue(IconDataProperty, value);
    }

    public CornerRadius CornerRadius {
        get => (CornerRadius)GetValue(CornerRadiusProperty);
        set => SetValue(CornerRadiusProperty, value);
    }
}
