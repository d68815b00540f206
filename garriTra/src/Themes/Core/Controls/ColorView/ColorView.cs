/*
 * Abstract base for color editors that keeps SelectedColor and a subclass's channel properties
 * synchronized in both directions. SelectedColor changes go through UpdateValues to
 * InternalUpdateValues, and channel changes reported through PropertyChangedCallback go through
 * UpdateSelectedColor to InternalUpdateSelectedColor. One shared _isUpdating flag blocks the
 * opposite direction while either one runs, so the two callbacks do not keep triggering each
 * other.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MvvmCross.ViewModels;

namespace garriTra.Themes.Core.Controls.ColorView
{
    public abstract class ColorView : Control
    {
        /// <summary>
        /// True while one sync direction runs, so any change raised by that sync is ignored instead
        /// of echoing back.
        /// </summary>
        private bool _isUpdating;

        private readonly ColorMode _mode;

        protected ColorView(ColorMode mode)
        {
            _mode = mode;
        }

        public ColorMode Mode => _mode;

        public Color SelectedColor
        {
            get => (Color)GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }

        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register(nameof(SelectedColor), typeof(Color), typeof(ColorView),
                new PropertyMetadata(default(Color), SelectedColorChangedCallback));

        private static void SelectedColorChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Ignores senders that are not a ColorView and new values that are not a Color.
            if (d is not ColorView obj)
            {
                return;
            }

            if (e.NewValue is not Color newValue)
            {
                return;
            }

            obj.UpdateValues(newValue);
        }

        protected abstract void InternalUpdateValues(Color color);
        protected abstract void InternalUpdateSelectedColor();

        /// <summary>
        /// Shared change handler that subclasses attach to their own channel properties.
        /// </summary>
        protected static void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not ColorView obj)
            {
                return;
            }

            obj.UpdateSelectedColor();
        }

        private void UpdateValues(Color e)
        {
            // Returns here when the change came from InternalUpdateSelectedColor writing
            // SelectedColor.
            if (_isUpdating)
            {
                return;
            }

            _isUpdating = true;
            InternalUpdateValues(e);
            _isUpdating = false;
        }

        private void UpdateSelectedColor()
        {
            // Returns here when the change came from InternalUpdateValues writing a channel.
            if (_isUpdating)
            {
                return;
            }

            _isUpdating = true;
            InternalUpdateSelectedColor();
            _isUpdating = false;
        }
    }
}
