using System.Windows;
using System.Windows.Controls;

namespace garriTra.Themes.Core.Controls.Helper
{
    /// <summary>
    /// Helper class for creating a TooltipZ across multiple Windows
    /// </summary>
    public static class ToolTipHelper
    {
        /// <summary>
        /// The tool tip property
        /// </summary>
        public static readonly DependencyProperty ToolTipProperty =
        DependencyProperty.RegisterAttached("ToolTip", typeof(FrameworkElement), typeof(ToolTipHelper),
            new PropertyMetadata(null, TutTipCallback));

        /// <summary>
        /// Sets the tool tip.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The value.</param>
        public static void SetToolTip(DependencyObject element, FrameworkElement value)
            => element.SetValue(ToolTipProperty, value);

        /// <summary>
        /// Gets the tool tip.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        public static FrameworkElement GetToolTip(DependencyObject element)
            => (FrameworkElement) element.GetValue(ToolTipProperty);

        /// <summary>
        /// Runs on every change of the attached value, including a reset to null.
        /// </summary>
        private static void TutTipCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Any value is passed on to the standard tooltip, so setting null clears it.
            ToolTipService.SetToolTip(d, e.NewValue);
            // The second step runs only when both the target and the value are framework elements.
            if (d is FrameworkElement element &&
                e.NewValue is FrameworkElement newValue)
                ToolTipService.SetToolTip(newValue, element.ToolTip);
        }
    }
}
