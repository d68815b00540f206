namespace garriTra.Themes.Core.Controls.Helper
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using MahApps.Metro.Controls;
    using MahApps.Metro.ValueBoxes;

    /// <summary>
    /// Helper class for title bar settings and centered display of windows
    /// </summary>
    public static class MetroWindowHelper
    {
        #region Attached Properties Boilerplate

        /// <summary>
        /// The title underlined property.
        /// </summary>
        public static readonly DependencyProperty TitleUnderlinedProperty = DependencyProperty.RegisterAttached(
            "TitleUnderlined", typeof(bool), typeof(MetroWindowHelper),
            new FrameworkPropertyMetadata(BooleanBoxes.FalseBox));

        /// <summary>
        /// The title bar height property.
        /// </summary>
        public static readonly DependencyProperty TitleBarHeightProperty = DependencyProperty.RegisterAttached(
            "TitleBarHeight", typeof(double), typeof(MetroWindowHelper), new PropertyMetadata(0.0));

        /// <summary>
        /// The show help button property.
        /// </summary>
        public static readonly DependencyProperty ShowHelpButtonProperty = DependencyProperty.RegisterAttached(
            "ShowHelpButton", typeof(bool), typeof(MetroWindowHelper), new PropertyMetadata(false, OnUpdateCommand));

        /// <summary>
        /// Sets the title underlined.
        /// </summary>
        /// <param name="element">The dependency object.</param>
        /// <param name="value">The value.</param>
        public static void SetTitleUnderlined(DependencyObject element, bool value)
        {
            element.SetValue(TitleUnderlinedProperty, BooleanBoxes.Box(value));
        }

        /// <summary>
        /// Gets the title underlined.
        /// </summary>
        /// <param name="element">The dependency object.</param>
        /// <returns>The value.</returns>
        public static bool GetTitleUnderlined(DependencyObject element)
        {
            return (bool)element.GetValue(TitleUnderlinedProperty);
        }

        /// <summary>
        /// Sets the height of the title bar.
        /// </summary>
        /// <param name="element">The dependency object.</param>
        /// <param name="value">The value.</param>
        public static void SetTitleBarHeight(DependencyObject element, double value)
        {
            element.SetValue(TitleBarHeightProperty, value);
        }

        /// <summary>
        /// Gets the height of the title bar.
        /// </summary>
        /// <param name="element">The dependency object.</param>
        /// <returns>The value.</returns>
        public static double GetTitleBarHeight(DependencyObject element)
        {
            return (double)element.GetValue(TitleBarHeightProperty);
        }

        /// <summary>
        /// Sets the show help button.
        /// </summary>
        /// <param name="element">The dependency object.</param>
        /// <param name="value">The value.</param>
        public static void SetShowHelpButton(DependencyObject element, bool value)
        {
            element.SetValue(ShowHelpButtonProperty, value);
        }

        /// <summary>
        /// Gets the show help button.
        /// </summary>
        /// <param name="element">The dependency object.</param>
        /// <returns>The value.</returns>
        public static bool GetShowHelpButton(DependencyObject element)
        {
            return (bool)element.GetValue(ShowHelpButtonProperty);
        }

        /// <summary>
        /// Called when [update command].
        /// </summary>
        /// <param name="d">The dependency object.</param>
        /// <param name="e">The event argument.</param>
        private static void OnUpdateCommand(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only MetroWindow has right window commands, so any other element is ignored.
            if (!(d is MetroWindow metroWindow))
            {
                return;
            }

            // Declared before assignment so the handler can unsubscribe itself. It then runs only
            // on the first Loaded.
            RoutedEventHandler onLoaded = null;
            // The button is added on every change of ShowHelpButton, including a change back to
            // false. Its visibility follows the property through the binding rather than through
            // adding or removing the button.
            onLoaded = (sender, args) =>
            {
                // Loaded can fire again when a window is reloaded. Removing the handler first
                // stops a second help button being added.
                metroWindow.Loaded -= onLoaded;

                if (metroWindow.RightWindowCommands == null)
                {
                    metroWindow.RightWindowCommands = new WindowCommands();
                }

                var helpButton = new Button();
                // Taken as a dynamic resource, so the style is looked up from the window's
                // resources when the button is loaded. Changing that resource later updates the
                // button too.
                helpButton.SetResourceReference(FrameworkElement.StyleProperty, "HelpStyle");
                // Binds to the attached ShowHelpButton on the nearest MetroWindow ancestor. The
                // path is built from the DependencyProperty itself, so no attached-property path
                // string is needed. A bool is converted to Visibility by a BooleanToVisibilityConverter
                // here.
                helpButton.SetBinding(UIElement.VisibilityProperty,
                    new Binding
                    {
                        RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                        {
                            AncestorType = typeof(MetroWindow)
                        },
                        Path = new PropertyPath(ShowHelpButtonProperty),
                        Converter = new BooleanToVisibilityConverter(),
                    });

                if (metroWindow.RightWindowCommands == null)
                {
                    return;
                }

                metroWindow.RightWindowCommands.Items.Add(helpButton);
            };
            metroWindow.Loaded += onLoaded;
        }
        #endregion

        /// <summary>
        /// Shows the dependency window centered in relation to the Owner.
        /// </summary>
        /// <param name="window">The window to be centered.</param>
        public static void ShowCentered(this Window window)
        {
            // Takes the first active window of the application as the owner. With no WPF
            // application object, or no active window, the dialog has no owner.
            Window owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);

            if (owner != null)
            {
                window.Owner = owner;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                // An unowned dialog would otherwise have no taskbar entry and could be lost behind
                // other windows.
                window.ShowInTaskbar = true;
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            // Blocks until the dialog closes. Owner and start location must be set before this
            // call, as they cannot be changed once the window is shown.
            window.ShowDialog();
        }
    }
}
