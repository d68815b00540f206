/*
 * Provides an attached nullable-bool IsFocused property that keeps a bound value and keyboard
 * focus in step both ways. Setting it true focuses the element, and any other value clears focus
 * in the element's focus scope; GotFocus and LostFocus handlers then write the actual state back.
 * These handlers are attached when the value changes from null. If the element is not focusable
 * yet, a FocusableChanged handler puts off focusing until it can take focus.
 */
using System.Windows;
using System.Windows.Input;

namespace garriTra.Themes.Core.Controls.Helper
{
    public static class ControlsHelper
    {
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached("IsFocused", typeof(bool?), typeof(ControlsHelper),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsFocusedPropertyChanged));

        public static void SetIsFocused(DependencyObject element, bool? value)
        {
            element.SetValue(IsFocusedProperty, value);
        }

        public static bool? GetIsFocused(DependencyObject element)
        {
            return (bool?)element.GetValue(IsFocusedProperty);
        }

        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is FrameworkElement element))
            {
                return;
            }

            // Removing each handler before adding it keeps a single subscription if the value
            // returns to null and is set again.
            if (e.OldValue == null)
            {
                element.GotFocus -= OnGotFocus;
                element.LostFocus -= OnLostFocus;
                element.GotFocus += OnGotFocus;
                element.LostFocus += OnLostFocus;
            }

            if (!element.Focusable)
            {
                element.FocusableChanged += OnFocusableChanged;
            }

            if (e.NewValue is true)
            {
                element.Focus();
                return;
            }

            // This clears the scope's focused element, whichever element that is, not just this
            // one.
            FocusManager.SetFocusedElement(FocusManager.GetFocusScope(element), null);
        }

        private static void OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement element))
            {
                return;
            }

            element.SetValue(IsFocusedProperty, true);
        }

        private static void OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (!(sender is FrameworkElement element))
            {
                return;
            }

            element.SetValue(IsFocusedProperty, false);
        }

        private static void OnFocusableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(sender is FrameworkElement element))
            {
                return;
            }

            // The element is focused only if the property still reads true; otherwise the handler
            // stays attached for a later change.
            if (element.Focusable && element.GetValue(IsFocusedProperty) is bool value && value)
            {
                element.FocusableChanged -= OnFocusableChanged;
                element.Focus();
            }
        }
    }
}
