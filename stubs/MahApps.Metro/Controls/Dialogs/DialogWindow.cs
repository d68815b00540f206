// Stand-in for MahApps.Metro: the plain WPF window that shows a dialog in place of the in-window metro dialog.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>A small window: a message, an optional input box or progress bar, and buttons.</summary>
    internal sealed class DialogWindow : Window
    {
        private readonly StackPanel _buttons;
        private readonly MetroDialogSettings _settings;
        private bool _closing;

        internal DialogWindow(Window owner, string title, string message, MetroDialogSettings settings)
        {
            _settings = settings;
            Title = title ?? "";
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            MinWidth = 320;
            MaxWidth = 640;

            // Only a shown window can own another.
            if (owner != null && owner.IsVisible)
            {
                Owner = owner;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
                ShowInTaskbar = false;
            }
            else
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            if (settings.CustomResourceDictionary != null)
            {
                Resources.MergedDictionaries.Add(settings.CustomResourceDictionary);
            }

            var panel = new StackPanel { Margin = new Thickness(12) };
            // The settings' ColorScheme and DialogTitleFontSize are never applied in this stub,
            // while MahApps dialogs take their colours and title size from them.
            MessageText = new TextBlock { Text = message ?? "", TextWrapping = TextWrapping.Wrap };
            if (!double.IsNaN(settings.DialogMessageFontSize))
            {
                MessageText.FontSize = settings.DialogMessageFontSize;
            }

            panel.Children.Add(MessageText);
            _buttons = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Right,
                Margin = new Thickness(0, 12, 0, 0),
            };
            Body = new StackPanel();
            panel.Children.Add(Body);
            panel.Children.Add(_buttons);
            Content = panel;
        }

        internal TextBlock MessageText { get; }

        /// <summary>Between the message and the buttons: the input box or progress bar.</summary>
        internal StackPanel Body { get; }

        /// <summary>Closes the window unless it is already closing or closed.</summary>
        internal void CloseIfOpen()
        {
            if (!_closing)
            {
                Close();
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            _closing = !e.Cancel;
        }

        internal Button AddButton(string text, bool isDefault, bool isCancel, Action onClick)
        {
            var button = new Button
            {
                Content = text ?? "",
                IsDefault = isDefault,
                IsCancel = isCancel,
                MinWidth = 75,
                Margin = new Thickness(_buttons.Children.Count == 0 ? 0 : 8, 0, 0, 0),
            };
            if (!double.IsNaN(_settings.DialogButtonFontSize))
            {
                button.FontSize = _settings.DialogButtonFontSize;
            }

            button.Click += (sender, args) => onClick();
            _buttons.Children.Add(button);
            return button;
        }
    }
}
