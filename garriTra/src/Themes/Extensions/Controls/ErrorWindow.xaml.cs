/*
 * Window that shows an exception. Assigning the Exception dependency property fires a callback
 * that puts the message in one text element and the full ToString output in a detail box. The
 * detail box becomes visible only when the view button is pressed, and a copy button puts the same
 * full text on the clipboard.
 */
using System;
using System.Windows;
using System.Windows.Input;
using JetBrains.Annotations;
using MahApps.Metro.Controls;

namespace garriTra.Themes.Extensions.Controls
{
	public partial class ErrorWindow : MetroWindow
	{
	    public static readonly DependencyProperty ExceptionProperty =  DependencyProperty.Register(
			nameof(Exception), typeof(Exception), typeof(ErrorWindow), new PropertyMetadata((Exception) null, UpdateException));

		public Exception Exception
		{
			get => (Exception) GetValue(ExceptionProperty);
		    set => SetValue(ExceptionProperty, value);
		}


		/// <summary>
		/// Setting the property to null returns here, so the previous text stays on screen.
		/// </summary>
		private static void UpdateException([NotNull] DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is ErrorWindow window) || !(e.NewValue is Exception exception)) return;

			window.TextBlockMessage.Text = exception.Message;
			window.TextBoxDetail.Text    = exception.ToString();
		}

        public ErrorWindow() { InitializeComponent(); }
        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so the named text elements exist when
        /// the property callback writes to them.
        /// </summary>
        public ErrorWindow(Exception exception) : this() => Exception = exception;

        /// <summary>
        /// Closes the window for any routed command directed to this handler.
        /// </summary>
        private void ExecutedRoutedEventHandler(object sender, ExecutedRoutedEventArgs e) => Close();
	    private void OnViewDetailButtonClick([NotNull] object sender, [NotNull] RoutedEventArgs e)
	    {
	        TextBoxDetail.Visibility = Visibility.Visible;
	        // Disabling the button makes revealing the details a one-way step for this window.
	        ViewDetailButton.IsEnabled = false;
	    }
	    private void OnCopyDetailButtonClick([NotNull] object sender, [NotNull] RoutedEventArgs e) => OnCommitDetailButtonClick();
		private void OnCommitDetailButtonClick() => Clipboard.SetText(Exception.ToString());
	}
}
