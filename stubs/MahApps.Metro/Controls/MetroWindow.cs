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

        public static readonly DependencyProperty ShowTitleBarProperty =
            DependencyProperty.Register(nameof(ShowTitleBar), typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));

        public static readonly DependencyProperty TitleBarHeightProperty =
            DependencyProperty.Register(nameof(TitleBarHeight), typeof(int), typeof(MetroWindow), new PropertyMetadata(30));

        public static readonly DependencyProperty ShowMinButtonProperty =
            DependencyProperty.Register(nameof(ShowMinButton), typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowMaxRestoreButtonProperty =
            DependencyProperty.Register(nameof(ShowMaxRestoreButton), typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowIconOnTitleBarProperty =
            DependencyProperty.Register(nameof(ShowIconOnTitleBar), typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowCloseButtonProperty =
            DependencyProperty.Register(nameof(ShowCloseButton), typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowSystemMenuOnRightClickProperty =
            DependencyProperty.Register(nameof(ShowSystemMenuOnRightClick), typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));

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

        /// <summary>Whether the title bar is shown; the plain window keeps it only.</summary>
        public bool ShowTitleBar
        {
            get => (bool)GetValue(ShowTitleBarProperty);
            set => SetValue(ShowTitleBarProperty, value);
        }

        /// <summary>Height of the title bar; the plain window keeps it only.</summary>
        public int TitleBarHeight
        {
            get => (int)GetValue(TitleBarHeightProperty);
            set => SetValue(TitleBarHeightProperty, value);
        }

        /// <summary>The title bar setting of that name; the plain window keeps it only.</summary>
        public bool ShowIconOnTitleBar
        {
            get => (bool)GetValue(ShowIconOnTitleBarProperty);
            set => SetValue(ShowIconOnTitleBarProperty, value);
        }

        /// <summary>The title bar setting of that name; the plain window keeps it only.</summary>
        public bool ShowCloseButton
        {
            get => (bool)GetValue(ShowCloseButtonProperty);
            set => SetValue(ShowCloseButtonProperty, value);
        }

        /// <summary>The title bar setting of that name; the plain window keeps it only.</summary>
        public bool ShowSystemMenuOnRightClick
        {
            get => (bool)GetValue(ShowSystemMenuOnRightClickProperty);
            set => SetValue(ShowSystemMenuOnRightClickProperty, value);
        }

        /// <summary>Whether the minimize button is shown; the plain window keeps it only.</summary>
        public bool ShowMinButton
        {
            get => (bool)GetValue(ShowMinButtonProperty);
            set => SetValue(ShowMinButtonProperty, value);
        }

        /// <summary>Whether the maximize/restore button is shown; the plain window keeps it only.</summary>
        public bool ShowMaxRestoreButton
        {
            get => (bool)GetValue(ShowMaxRestoreButtonProperty);
            set => SetValue(ShowMaxRestoreButtonProperty, value);
        }
    }
}
