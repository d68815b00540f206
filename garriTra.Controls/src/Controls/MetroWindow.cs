/*
 * Extends RadWindow with header-related dependency properties and adds static helpers that show
 * Telerik's alert, prompt and confirm dialogs without blocking the caller. Each helper creates the
 * matching dialog control and passes it to ConfigureNoModal. That method copies the dialog
 * parameters onto the control and onto a new RadWindow, wires the optional Closed and Opened
 * callbacks, and then calls Show rather than a modal call, so the caller continues at once.
 */
using System;
using System.Windows;
using Telerik.Windows.Controls;

namespace garriTra.Controls.Controls
{
    public class MetroWindow: RadWindow
    {
        /// <summary>
        /// Each property here is declared with new, so any inherited member of the same name is
        /// hidden only when the window is typed as MetroWindow; code typed as RadWindow still
        /// reaches the base member.
        /// </summary>
        public new static readonly DependencyProperty HeaderExtraProperty =
            DependencyProperty.Register("HeaderExtra", typeof(object), typeof(MetroWindow),
                new PropertyMetadata(default(object)));
        /// <summary>
        /// this is the extra content that only exits in the title-bar.
        /// </summary>
        public new object HeaderExtra
        {
            get { return GetValue(HeaderExtraProperty); }
            set { SetValue(HeaderExtraProperty, value); }
        }

        public new static readonly DependencyProperty HeaderExtraTemplateProperty =
            DependencyProperty.Register("HeaderExtraTemplate", typeof(DataTemplate), typeof(MetroWindow),
                new PropertyMetadata(default(DataTemplate)));

        public new DataTemplate HeaderExtraTemplate
        {
            get => (DataTemplate) GetValue(HeaderExtraTemplateProperty);
            set => SetValue(HeaderExtraTemplateProperty, value);
        }

        /// <summary>
        /// The three header brushes are typed SolidColorBrush, so gradient or image brushes cannot
        /// be assigned, and all of them default to null.
        /// </summary>
        public new static readonly DependencyProperty HeaderBackgroundProperty =
            DependencyProperty.Register("HeaderBackground", typeof(System.Windows.Media.SolidColorBrush), typeof(MetroWindow),
                new PropertyMetadata(default(System.Windows.Media.SolidColorBrush)));

        public new System.Windows.Media.SolidColorBrush HeaderBackground
        {
            get => (System.Windows.Media.SolidColorBrush) GetValue(HeaderBackgroundProperty);
            set => SetValue(HeaderBackgroundProperty, value);
        }

        public new static readonly DependencyProperty HeaderForegroundProperty =
            DependencyProperty.Register("HeaderForeground", typeof(System.Windows.Media.SolidColorBrush), typeof(MetroWindow),
                new PropertyMetadata(default(System.Windows.Media.SolidColorBrush)));

        public new System.Windows.Media.SolidColorBrush HeaderForeground
        {
            get => (System.Windows.Media.SolidColorBrush) GetValue(HeaderForegroundProperty);
            set => SetValue(HeaderForegroundProperty, value);
        }

        public new static readonly DependencyProperty HeaderInvertedForegroundProperty =
            DependencyProperty.Register("HeaderInvertedForeground", typeof(System.Windows.Media.SolidColorBrush), typeof(MetroWindow),
                new PropertyMetadata(default(System.Windows.Media.SolidColorBrush)));

        public new System.Windows.Media.SolidColorBrush HeaderInvertedForeground
        {
            get => (System.Windows.Media.SolidColorBrush) GetValue(HeaderInvertedForegroundProperty);
            set => SetValue(HeaderInvertedForegroundProperty, value);
        }

        public new static readonly DependencyProperty HideHelpButtonProperty =
            DependencyProperty.Register("HideHelpButton", typeof(bool), typeof(MetroWindow),
                new PropertyMetadata(false));
        /// <summary>
        /// RadWindow's HelpButton will show as default. Set this property to True to hide it.
        /// </summary>
        public new bool HideHelpButton
        {
            get => (bool) GetValue(HideHelpButtonProperty);
            set => SetValue(HideHelpButtonProperty, value);
        }

        /// <summary>
        /// Optional settings (icon template, modal background, theme, styles, owner) are applied
        /// only when non-null, so the window and control keep their own defaults otherwise; a null
        /// header becomes an empty string.
        /// </summary>
        public static void ConfigureNoModal(RadAlert content, DialogParameters dialogParams)
        {
            // Setting the content of the RadAlert
            content.Content = dialogParams.Content;

            // For cases, when templates are created
            if (dialogParams.IconTemplate != null)
            {
                content.IconTemplate = dialogParams.IconTemplate;
            }
            // The window is not returned, so the Opened and Closed callbacks, as sender, are the
            // only places a caller receives it.
            var radWindow = new RadWindow
            {
                Header = dialogParams.Header ?? string.Empty,
                Content = content,
                Top = dialogParams.Top,
                Left = dialogParams.Left,
                Icon = dialogParams.IconContent,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = dialogParams.DialogStartupLocation
            };

            if (dialogParams.ModalBackground != null)
            {
                radWindow.ModalBackground = dialogParams.ModalBackground;
            }

            if (dialogParams.Theme != null)
            {
                StyleManager.SetTheme((radWindow.Content as DependencyObject), dialogParams.Theme);
                StyleManager.SetTheme((radWindow), dialogParams.Theme);
            }

            // Setting the window style if such is defined and not the default style to be applied
            if (dialogParams.WindowStyle != null)
            {
                radWindow.Style = dialogParams.WindowStyle;
            }

            // Setting the content style if such is defined and not the default style to be applied
            if (dialogParams.ContentStyle != null)
            {
                ((FrameworkElement)radWindow.Content).Style = dialogParams.ContentStyle;
            }

            // Setting the owner if such is defined and not the default owner to be applied
            if (dialogParams.Owner != null)
            {
                radWindow.Owner = dialogParams.Owner;
            }

            // Configure runs after the window and content are fully set up, so it sees their final
            // state.
            content.Configure(radWindow, dialogParams);

            // If user puts custom handler for MessageBox.Closed we should subscribe to it
            if (dialogParams.Closed != null)
            {
                // Declaring the handler as null first lets the lambda refer to itself; it calls
                // the caller's Closed and then unsubscribes, so it runs once per window.
                EventHandler<WindowClosedEventArgs> closedHandler = null;
                closedHandler = (s, args) => { dialogParams.Closed(s, args); radWindow.Closed -= closedHandler; };
                radWindow.Closed += closedHandler;
            }
            // Opened is raised before Show, with the window as sender, so the callback can still
            // change the window before it appears.
            dialogParams.Opened?.Invoke(radWindow, EventArgs.Empty);

            // Showing the window.
            radWindow.Show();
        }

        /// <summary>
        /// The three helpers differ only in the dialog control they create, and each passes the
        /// parameters through unchanged.
        /// </summary>
        public static  void AlertNoModal(DialogParameters dialogParameters)
        {
            ConfigureNoModal(new RadAlert(), dialogParameters);
        }


        public static  void PromptNoModal(DialogParameters dialogParameters)
        {
            ConfigureNoModal(new RadPrompt(), dialogParameters);
        }
        public static  void ConfirmNoModal(DialogParameters dialogParameters)
        {
            ConfigureNoModal(new RadConfirm(), dialogParameters);
        }
    }
}
