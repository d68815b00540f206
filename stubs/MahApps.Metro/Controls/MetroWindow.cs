// Stand-in for MahApps.Metro: MetroWindow is a plain WPF Window that keeps the metro settings the tree uses.
using System.Windows;
using System.Windows.Media;
using MahApps.Metro.Controls.Dialogs;

namespace MahApps.Metro.Controls
{
    /// <summary>A WPF window with a glow brush, window commands and dialog settings.</summary>
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty GlowBrushProperty =
            DependencyProperty.Register(nameof(GlowBrush), typeof(Brush), typeof(MetroWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty IgnoreTaskbarOnMaximizeProperty =
            DependencyProperty.Register(nameof(IgnoreTaskbarOnMaximize), typeof(bool), typeof(MetroWindow), new PropertyMetadata(false));

        public static readonly DependencyProperty RightWindowCommandsProperty =
            DependencyProperty.Register(nameof(RightWindowCommands), typeof(WindowCommands), typeof(MetroWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty MetroDialogOptionsProperty =
            DependencyProperty.Register(nameof(MetroDialogOptions), typeof(MetroDialogSettings), typeof(MetroWindow), new PropertyMetadata(null));

        public MetroWindow()
        {
            SetCurrentValue(MetroDialogOptionsProperty, new MetroDialogSettings());
        }

        /// <summary>Brush of the glow around the window; the plain window keeps it only.</summary>
        public Brush GlowBrush
        {
            get => (Brush)GetValue(GlowBrushProperty);
            set => SetValue(GlowBrushProperty, value);
        }

        /// <summary>Whether a maximized window covers the taskbar; the plain window keeps it only.</summary>
        public bool IgnoreTaskbarOnMaximize
        {
            get => (bool)GetValue(IgnoreTaskbarOnMaximizeProperty);
            set => SetValue(IgnoreTaskbarOnMaximizeProperty, value);
        }

        /// <summary>Commands shown at the right of the title bar.</summary>
        public WindowCommands RightWindowCommands
        {
            get => (WindowCommands)GetValue(RightWindowCommandsProperty);
            set => SetValue(RightWindowCommandsProperty, value);
        }

        /// <summary>Settings that dialogs shown on this window use when they are given none.</summary>
        public MetroDialogSettings MetroDialogOptions
        {
            get => (MetroDialogSettings)GetValue(MetroDialogOptionsProperty);
            set => SetValue(MetroDialogOptionsProperty, value);
        }
    }
}
