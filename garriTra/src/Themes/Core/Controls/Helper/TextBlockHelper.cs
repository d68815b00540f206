/*
 * Makes a TextBlock trim overflowing text with an ellipsis and show the full text as its tooltip,
 * but only when the text does not fit its current width. Setting AutoToolTip to true applies the
 * trimming, checks once, and subscribes to data context and size changes so the check runs again.
 * Setting it to false removes those handlers but leaves the trimming and the last tooltip as they
 * were.
 */
namespace garriTra.Themes.Core.Controls.Helper
{
    using System.Windows;
    using System.Windows.Controls;

    public static class TextBlockHelper
    {
        public static readonly DependencyProperty AutoToolTipProperty =
            DependencyProperty.RegisterAttached(
                "AutoToolTip",
                typeof(bool),
                typeof(TextBlockHelper),
                new PropertyMetadata(false, OnAutoToolTipChanged));

        public static bool GetAutoToolTip(DependencyObject obj)
        {
            return (bool) obj.GetValue(AutoToolTipProperty);
        }

        public static void SetAutoToolTip(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoToolTipProperty, value);
        }

        private static void OnAutoToolTipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Elements other than TextBlock are ignored.
            if (!(d is TextBlock textBlock))
            {
                return;
            }

            // Equals compares the boxed bool by value, so only a true value enables the behaviour.
            if (Equals(e.NewValue, true))
            {
                textBlock.TextTrimming = TextTrimming.CharacterEllipsis;
                setToolTip(textBlock);

                // The callback runs only when the value actually changes, so these handlers are
                // not added twice in a row.
                textBlock.DataContextChanged += OnDataContextChanged;
                textBlock.SizeChanged += OnSizeChanged;
            }
            else
            {
                textBlock.DataContextChanged -= OnDataContextChanged;
                textBlock.SizeChanged -= OnSizeChanged;
            }
        }

        /// <summary>
        /// A new data context can change bound text, so fit is checked again.
        /// </summary>
        private static void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            setToolTip(sender as TextBlock);
        }

        private static void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            setToolTip(sender as TextBlock);
        }

        private static void setToolTip(TextBlock textBlock)
        {
            if (textBlock == null)
            {
                return;
            }

            // Measuring with unbounded size gives the text's natural single-line width; for
            // example, if ActualWidth is 80 and the desired width is 120, the text is cut off and
            // becomes the tooltip.
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            var desiredSize = textBlock.DesiredSize;
            var desiredWidth = desiredSize.Width;
            if (textBlock.ActualWidth < desiredWidth)
            {
                textBlock.ToolTip = textBlock.Text;
            }
            else
            {
                textBlock.ToolTip = null;
            }
        }
    }
}
