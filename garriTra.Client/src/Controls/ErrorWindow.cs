/*
 * Shows an exception in a window: setting the Exception property fills a message block and a
 * detail box through its change callback. Buttons reveal the details or open the feedback view,
 * and a copy command puts the full exception text on the clipboard.
 */
using MahApps.Metro.Controls;
using MvvmCross;
using System;
using System.Windows;
using System.Windows.Input;

using MvvmCross.Exceptions;
using garriTra.Client.ViewModels;


namespace garriTra.Client.Controls
{
    /// <summary>
    /// ErrorWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ErrorWindow : MetroWindow
    {
        public ErrorWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() first matters, because the change callback writes to controls that
        /// InitializeComponent creates.
        /// </summary>
        public ErrorWindow(Exception exception) : this()
        {
            Exception = exception;
        }

        public static readonly DependencyProperty ExceptionProperty =
          DependencyProperty.Register(
            nameof(Exception),
            typeof(Exception),
            typeof(ErrorWindow),
            new PropertyMetadata(null, ExceptionChanged));

        public Exception Exception
        {
            get => (Exception)GetValue(ExceptionProperty);
            set => SetValue(ExceptionProperty, value);
        }

        private static void ExceptionChanged(DependencyObject o, DependencyPropertyChangedEventArgs p)
        {
            // A null new value fails the type test, so clearing the property leaves the texts that
            // were shown before.
            if (!(o is ErrorWindow wnd) || !(p.NewValue is Exception exception))
            {
                return;
            }

            wnd.PART_MessageTextBlock.Text = exception?.Message;
            wnd.PART_DetailTextBox.Text = exception?.ToLongString();
        }

        private void ViewDetailButton_Click(object sender, RoutedEventArgs e)
        {
            PART_DetailTextBox.Visibility = Visibility.Visible;
            // Nothing in this class hides the details again, so the button stays disabled after
            // one click.
            ViewDetailButton.IsEnabled = false;
        }

        private async void FeedbackButton_Click(object sender, RoutedEventArgs e)
        {
            var result = await Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>()
                    .Navigate<FeedbackViewModel>();

            // The window closes only after the awaited navigation completes.
            Close();
        }

        private void CopyCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Clipboard.SetText(Exception?.ToLongString());
        }
    }
}
