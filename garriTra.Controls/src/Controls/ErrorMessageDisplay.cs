/*
 * Shows a transient error message: a non-blank ErrorMessage plays a storyboard taken from
 * resources, and when it completes the message is reset to null. OnApplyTemplate must run first,
 * since it finds, clones and hooks that storyboard; until then a new message starts no animation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace garriTra.Controls.Controls
{
    public class ErrorMessageDisplay : Control
    {
        #region Fields

        /// <summary>
        /// Two-way by default, so the reset to null on completion also flows back to a bound
        /// source.
        /// </summary>
        public static readonly DependencyProperty ErrorMessageProperty = DependencyProperty.Register(
            "ErrorMessage",
            typeof (string),
            typeof (ErrorMessageDisplay),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                ErrorMessagePropertyChangedCallback));

        #endregion

        #region Properties

        public string ErrorMessage
        {
            get { return (string) GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }

        #endregion

        static ErrorMessageDisplay()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (ErrorMessageDisplay),
                new FrameworkPropertyMetadata(typeof (ErrorMessageDisplay)));
        }

        /// <summary>
        /// A per-instance clone, so the Completed handler belongs to this control alone.
        /// </summary>
        private Storyboard _showErrorMessageStoryboard;

        private static void ErrorMessagePropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var errorMessageDisplay = d as ErrorMessageDisplay;
            string errorMessage = e.NewValue as string;

            // Null or whitespace values, including the reset from the Completed handler, start
            // nothing, so clearing does not loop.
            if (errorMessageDisplay == null || string.IsNullOrWhiteSpace(errorMessage)) return;

            // Beginning as controllable is what lets the Seek below act on the storyboard and put
            // it back at its start.
            errorMessageDisplay._showErrorMessageStoryboard?.Begin(errorMessageDisplay, true);
            errorMessageDisplay._showErrorMessageStoryboard?.Seek(TimeSpan.Zero);
        }

        private void ShowErrorMessageStoryboardCompleted(object sender, EventArgs e)
        {
            ErrorMessage = null;
        }

        /// <summary>
        /// Call TemplateApply when a new one is set
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            var errorTextBlockEl = GetTemplateChild("ErrorTextBlock");
            // Detach from the previous clone when the template is applied again.
            if (_showErrorMessageStoryboard != null)
                _showErrorMessageStoryboard.Completed -= ShowErrorMessageStoryboardCompleted;
            _showErrorMessageStoryboard = (TryFindResource("ShowErrorMessageStoryboard") as Storyboard)?.Clone();

            // With no resource found the field stays null, and the callback's ?. calls do nothing.
            if (_showErrorMessageStoryboard == null) return;

            _showErrorMessageStoryboard.Completed += ShowErrorMessageStoryboardCompleted;
        }
        
    }
}
