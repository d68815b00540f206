/*
 * Shows an exception in a window. Setting the Exception dependency property, directly or through
 * the constructor, fills the message text block and the detail text box from that exception. The
 * detail button reveals the detail box, and both the copy button and the copy command put the
 * exception's ToLongString text on the clipboard.
 */
using MvvmCross.Exceptions;

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace garriTra.Theme.Extensions.Controls
{
    /// <summary>
    /// ErrorWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ErrorWindow
    {
        public ErrorWindow()
        {
            InitializeComponent();
        }

        public ErrorWindow(Exception exception)
            : this()
        {
            // Setting the dependency property runs the change callback, which writes the XAML
            // parts; the this() call loads those parts first.
            Exception = exception;
        }

        public Exception Exception
        {
            get => (Exception)GetValue(ExceptionProperty);
            set => SetValue(ExceptionProperty, value);
        }

        public static readonly DependencyProperty ExceptionProperty =
            DependencyProperty.Register(nameof(Exception), typeof(Exception), typeof(ErrorWindow),
                new PropertyMetadata(null, ExceptionPropertyChanged)
            );

        private static void ExceptionPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null new value fails the pattern match, so clearing Exception keeps the previous
            // message and detail text.
            if (d is ErrorWindow target && e.NewValue is Exception ex)
            {
                target.PART_MessageTextBlock.Text = ex?.Message;
                target.PART_DetailTextBox.Text = ex?.ToLongString();
            }
        }

        private void ViewDetailButton_Click(object sender, RoutedEventArgs e)
        {
            PART_DetailTextBox.Visibility = Visibility.Visible;
            // Disabling the button makes revealing the details one-way for this window.
            ViewDetailButton.IsEnabled = false;
        }
        private void CopyButton_Click(object sender, RoutedEventArgs e)
        {
            CopyContent();
        }
        private void Copy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyContent();
        }

        private void CopyContent()
        {
            // Reads the current property value, so nothing is copied when no exception is set.
            var exception = Exception;

            var text = exception?.ToLongString();

            if (text != null)
            {
                Clipboard.SetText(text);
            }
        }
    }
}
