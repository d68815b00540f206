// Stand-in for MaterialDesignThemes.Wpf's PackIcon: a plain icon control that draws simple line shapes
// for the kinds the tree names, in its Foreground, scaled to its size.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]
[assembly: XmlnsPrefix("http://materialdesigninxaml.net/winfx/xaml/themes", "materialDesign")]

namespace MaterialDesignThemes.Wpf
{
    /// <summary>
    /// Only two kinds exist in this stub; the library's PackIconKind names thousands of icons.
    /// </summary>
    public enum PackIconKind
    {
        Close,
        Notifications
    }

    public class PackIcon : Control
    {
        public static readonly DependencyProperty KindProperty =
            DependencyProperty.Register(nameof(Kind), typeof(PackIconKind), typeof(PackIcon),
                new FrameworkPropertyMetadata(PackIconKind.Close, FrameworkPropertyMetadataOptions.AffectsRender));

        static PackIcon()
        {
            WidthProperty.OverrideMetadata(typeof(PackIcon), new FrameworkPropertyMetadata(16d));
            HeightProperty.OverrideMetadata(typeof(PackIcon), new FrameworkPropertyMetadata(16d));
        }

        public PackIconKind Kind
        {
            get => (PackIconKind)GetValue(KindProperty);
            set => SetValue(KindProperty, value);
        }

        /// <summary>
        /// The library shows each kind's path data through its template; this stub draws the shapes
        /// here instead.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            double w = ActualWidth, h = ActualHeight;
            var brush = Foreground ?? Brushes.Black;
            var pen = new Pen(brush, System.Math.Max(1, System.Math.Min(w, h) / 10));
            switch (Kind)
            {
                case PackIconKind.Close:
                    drawingContext.DrawLine(pen, new Point(w * 0.25, h * 0.25), new Point(w * 0.75, h * 0.75));
                    drawingContext.DrawLine(pen, new Point(w * 0.75, h * 0.25), new Point(w * 0.25, h * 0.75));
                    break;
                case PackIconKind.Notifications:
                    // A bell: a rounded body over a base line and a clapper.
                    drawingContext.DrawRoundedRectangle(brush, null, new Rect(w * 0.3, h * 0.2, w * 0.4, h * 0.5), w * 0.2, w * 0.2);
                    drawingContext.DrawLine(pen, new Point(w * 0.2, h * 0.7), new Point(w * 0.8, h * 0.7));
                    drawingContext.DrawEllipse(brush, null, new Point(w * 0.5, h * 0.82), w * 0.08, h * 0.08);
                    break;
            }
        }
    }
}
