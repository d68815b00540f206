/*
 * Adds a screen-sampling mode on top of a templated color editor. Clicking the picker button
 * starts a timer. While the pointer is outside the control, each tick copies an 18x18 screen patch
 * around the cursor into the button background and writes the pixel under the cursor into
 * SelectedColor. A second click, or Escape through a global hotkey registered on the parent
 * window, stops sampling and restores the button. SelectedColor is kept opaque both in its setter
 * and in a change callback, and a static flag stops that callback from re-entering itself.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using garriTra.Controls.Helpers.GlobalHotKeys;
using garriTra.Helpers.NativeMethodsHelper;
using Telerik.Windows.Controls;
using Color = System.Windows.Media.Color;
using Cursor = System.Windows.Forms.Cursor;
using Point = System.Drawing.Point;

namespace garriTra.Controls.Controls.ColorPicker
{
    [TemplatePart(Name = "PART_PickerGlyph", Type = typeof(RadGlyph))]
    [TemplatePart(Name = "PART_PickerButton", Type = typeof(RadButton))]
    [TemplatePart(Name = "PART_ColorEditor", Type = typeof(RadColorEditor))]
    public class ColorPicker : Control
    {
        /// <summary>
        /// Static, so it is shared by every ColorPicker instance; while one picker is inside its
        /// change callback, changes on any other picker are skipped too.
        /// </summary>
        private static bool _bypass;
        /// <summary>
        /// Created once per instance and reused across template applications; sampling runs only
        /// while it is started.
        /// </summary>
        private readonly DispatcherTimer _cursorUpdateTimer;
        private RadColorEditor _colorEditor;
        private GlobalHotKeysHelper _globalHotKeysHelper;
        /// <summary>
        /// Set by MouseEnter and MouseLeave; ticks skip sampling while it is true.
        /// </summary>
        private bool _isMouseOver;
        /// <summary>
        /// True while sampling is running; PickScreenColor flips it and the Escape hotkey reads it.
        /// </summary>
        private bool _startPick;
        private RadGlyph _pickerGlyph;
        private Button _pickerButton;

        static ColorPicker()
        {
            InitialColorProperty = DependencyProperty.Register("InitialColor", typeof(Color), typeof(ColorPicker), new PropertyMetadata(default(Color)));
            // Only SelectedColor gets a change callback; InitialColor is stored with no logic
            // attached.
            SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorPicker), new PropertyMetadata(default(Color), SelectedColorPropertyChangedCallback));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorPicker), new FrameworkPropertyMetadata(typeof(ColorPicker)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ColorPicker()
        {
            // A 1 ms interval asks the dispatcher to tick as often as it can, so the preview
            // follows the cursor closely.
            _cursorUpdateTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(1) };
        }

        public static readonly DependencyProperty InitialColorProperty;
        public static readonly DependencyProperty SelectedColorProperty;

        public Color InitialColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Color)GetValue(InitialColorProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(InitialColorProperty, value); }
        }

        /// <summary>
        /// The setter forces alpha to 255, so a value such as #80FF0000 is stored as #FFFF0000;
        /// values set through bindings or styles bypass the setter and are made opaque by the
        /// change callback.
        /// </summary>
        public Color SelectedColor
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Color)GetValue(SelectedColorProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { value.A = 255; SetValue(SelectedColorProperty, value); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _colorEditor = GetTemplateChild("PART_ColorEditor") as RadColorEditor;
            _pickerButton = GetTemplateChild("PART_PickerButton") as Button;
            if (_pickerButton != null)
            {
                // Handlers are removed before being added so that a reapplied template does not
                // subscribe the same handler twice.
                _cursorUpdateTimer.Tick -= CursorUpdateTimerOnTick;
                _pickerButton.Click -= PickerButtonOnClick;
                _pickerButton.Click += PickerButtonOnClick;
                _cursorUpdateTimer.Tick += CursorUpdateTimerOnTick;
                _cursorUpdateTimer.Stop();
            }
            _pickerGlyph = GetTemplateChild("PART_PickerGlyph") as RadGlyph;
            // The hotkey needs a window. Any helper left from an earlier template is disposed
            // before a new one registers Escape, so only one registration per picker is live.
            Window window = this.ParentOfType<Window>();
            if (window != null)
            {
                _globalHotKeysHelper?.Dispose();
                _globalHotKeysHelper = new GlobalHotKeysHelper(window);
                _globalHotKeysHelper.RegisterGlobalHotKey(User32.Modifiers.None, System.Windows.Forms.Keys.Escape, GlobalHotKeysHelperOnHotKeyTrigger);
            }
            // Unloaded is removed before it is added for the same reason as the button handlers.
            Unloaded -= ColorPickerOnUnloaded;
            Unloaded += ColorPickerOnUnloaded;
            MouseEnter += MouseEnterHandler;
            MouseLeave += MouseLeaveHandler;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SelectedColorPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // SelectedColorPropertyChanged sets the property again, which re-enters this callback;
            // returning here ends that second pass.
            if (_bypass)
            {
                return;
            }
            if (!(d is ColorPicker picker) || !(e.NewValue is Color value)) return;
            // The flag is cleared after the inner set returns, so only the nested call is
            // suppressed.
            _bypass = true;
            picker.SelectedColorPropertyChanged(value);
            _bypass = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ColorPickerOnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            _cursorUpdateTimer?.Stop();
            _globalHotKeysHelper?.Dispose();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MouseEnterHandler(object sender, MouseEventArgs mouseEventArgs)
        {
            _isMouseOver = true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MouseLeaveHandler(object sender, MouseEventArgs mouseEventArgs)
        {
            _isMouseOver = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickerButtonOnClick(object sender, RoutedEventArgs e)
        {
            PickScreenColor();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CursorUpdateTimerOnTick(object sender, EventArgs eventArgs)
        {
            // Sampling pauses while the pointer is over the control, so the picker's own pixels
            // are not picked up.
            if (_isMouseOver)
            {
                return;
            }
            if (_pickerButton == null) return;
            var cursorPosition = System.Windows.Forms.Cursor.Position;
            var size = new System.Drawing.Size(18, 18);
            // Centers the capture on the cursor: with the cursor at (100, 50), the 18x18 patch
            // starts at (91, 41).
            Point offset = new Point((int)(cursorPosition.X - ((double)size.Width / 2)), (int)(cursorPosition.Y - ((double)size.Height / 2)));
            using (var bitmap = new Bitmap(size.Width, size.Height))
            using (var g = Graphics.FromImage(bitmap))
            {
                g.CopyFromScreen(offset, new Point(0, 0), bitmap.Size);
                using (MemoryStream ms = new MemoryStream())
                {
                    // The bitmap is encoded as PNG into memory. OnLoad decodes it during EndInit,
                    // so the stream can be disposed right after, and Freeze makes the image
                    // immutable.
                    bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    var image = new BitmapImage();
                    image.BeginInit();
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = ms;
                    image.EndInit();
                    image.Freeze();
                    _pickerButton.Background = new ImageBrush(image);
                }
            }
            // The color comes from the single pixel under the cursor, not from the captured patch.
            Color pixelColor = GetPixelColor(cursorPosition.X, cursorPosition.Y);
            // SetCurrentValue changes the value without replacing a binding set on SelectedColor.
            SetCurrentValue(SelectedColorProperty, pixelColor);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PickScreenColor()
        {
            // Acts as a toggle: a call while sampling stops the timer and restores the button,
            // otherwise it starts the timer and hides the glyph.
            if (_startPick)
            {
                _cursorUpdateTimer.Stop();
                _startPick = false;
                // The live preview brush is replaced with the palette's main color when sampling
                // ends.
                _pickerButton.Background = new SolidColorBrush(FluentPalette.Palette.MainColor);
                _pickerGlyph.Visibility = Visibility.Visible;
            }
            else
            {
                _cursorUpdateTimer.Start();
                _startPick = true;
                _pickerGlyph.Visibility = Visibility.Collapsed;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IntPtr GlobalHotKeysHelperOnHotKeyTrigger(IntPtr wnd, int msg, IntPtr param, IntPtr lparam, ref bool handled)
        {
            // Only message 786 is handled, and only while sampling, so Escape does nothing when
            // the picker is idle.
            if (msg == 786 && _startPick)
            {
                PickScreenColor();
                handled = true;
            }
            return IntPtr.Zero;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Color GetPixelColor(int x, int y)
        {
            IntPtr hdc = User32.GetDC(IntPtr.Zero);
            uint pixel = Gdi32.GetPixel(hdc, x, y);
            User32.ReleaseDC(IntPtr.Zero, hdc);
            // GetPixel returns a COLORREF with red in the low byte, then green, then blue. For
            // example, 0x00336699 gives R=0x99, G=0x66, B=0x33.
            return Color.FromRgb((byte)(Convert.ToInt32(pixel & 0x000000FF)), (byte)(Convert.ToInt32(pixel & 0x0000FF00) >> 8), (byte)(Convert.ToInt32(pixel & 0x00FF0000) >> 16));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectedColorPropertyChanged(Color value)
        {
            // Enforces opacity for values that reach the property without going through the CLR
            // setter.
            value.A = 255;
            SetCurrentValue(SelectedColorProperty, value);
        }
    }
}
