/*
 * Window that shows an exception: its Message in one text box and its full ToString text, with the
 * stack trace, in another. Its buttons copy that detail text to the clipboard or close the window.
 */
using MahApps.Metro.Controls;
using System;
using System.Windows;

#nullable enable
namespace garriTra.Controls.Controls {
    /// <summary>
    /// ErrorWindow
    /// </summary>
    public partial class ErrorWindow : MahApps.Metro.Controls.MetroWindow {
        public ErrorWindow(Exception exception) {
            InitializeComponent();
            MessageTextBox.Text = exception.Message;
            DetailTextBox.Text = exception.ToString();
        }

        /// <summary>
        /// Focus and SelectAll highlight the detail text, so the user can see what went to the
        /// clipboard.
        /// </summary>
        private void CopyToClipboardButton_Click(object sender, RoutedEventArgs e) {
            DetailTextBox.Focus();
            DetailTextBox.SelectAll();
            Clipboard.SetText(DetailTextBox.Text);
        }

        private void OkButton_Click(object sender, RoutedEventArgs e) {
            RootWindow.Close();
        }
    }
}
