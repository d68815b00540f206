/*
 * A WPF colour picker whose template supplies a shading canvas, a selector drawn on it and a hue
 * slider. The SelectedColor property binds two-way by default. When it changes, the colour is
 * converted to HSV: the slider is set to the hue and the selector is moved to (saturation, 1 −
 * value) on the canvas. Clicks or drags on the canvas, or slider moves, go the other way: they
 * build an HSV colour from the slider's hue and the selector's relative position, then write
 * SelectedColor. The isUpdating flag stops each direction from re-triggering the other.
 * relativeShadePosition holds fractions of the canvas size, which lets a resize reposition the
 * selector and lets a hue change reuse the last saturation and value.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ColorSpaces;
using ColorSpaces.Converters;

namespace garriTra.Themes.Core.Controls
{
    /// <summary>
    /// Each part is looked up by name in OnApplyTemplate. Any part that is absent is left null, and
    /// the handlers that depend on it return early.
    /// </summary>
    [TemplatePart(Name = "PART_ColorShadingCanvas", Type = typeof(Canvas))]
    [TemplatePart(Name = "PART_ColorShadeSelector", Type = typeof(Canvas))]
    [TemplatePart(Name = "PART_SpectrumSlider", Type = typeof(SpectrumSlider))]
    public class ColorPicker : Control
    {
        /// <summary>
        /// The change callback moves the selector and raises SelectedColorChanged for every change,
        /// including changes made by this control itself.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorPicker), new FrameworkPropertyMetadata(default(Color), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorPropertyChanged));

        public static readonly RoutedEvent SelectedColorChangedEvent =
            EventManager.RegisterRoutedEvent("SelectedColorChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Color>), typeof(ColorPicker));

        /// <summary>
        /// ColorMode defaults to Rgb, and ColorModes holds the values offered for it.
        /// </summary>
        public static readonly DependencyProperty ColorModeProperty =
            DependencyProperty.Register("ColorMode", typeof(ColorMode), typeof(ColorPicker), new PropertyMetadata(ColorMode.Rgb));

        public event RoutedPropertyChangedEventHandler<Color> SelectedColorChanged
        {
            add => AddHandler(SelectedColorChangedEvent, value);
            remove => RemoveHandler(SelectedColorChangedEvent, value);
        }

        public Color SelectedColor
        {
            get => (Color) GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }

        /// <summary>
        /// Filled once in the constructor with three modes and never replaced.
        /// </summary>
        public ObservableCollection<ColorMode> ColorModes { get; }

        public ColorMode ColorMode
        {
            get => (ColorMode) GetValue(ColorModeProperty);
            set => SetValue(ColorModeProperty, value);
        }

        static ColorPicker()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorPicker), new FrameworkPropertyMetadata(typeof(ColorPicker)));
        }

        public ColorPicker()
        {
            // One transform is kept for the control's lifetime and given to whichever selector the
            // current template provides.
            shadeTransform = new TranslateTransform();
            ColorModes = new ObservableCollection<ColorMode>
            {
                ColorMode.Rgb,
                ColorMode.Hsl,
                ColorMode.Cmyk
            };
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Handlers on the previous canvas are detached first, so re-applying a template
            // neither leaves them on a discarded canvas nor subscribes twice.
            if (colorShadingCanvas != null)
            {
                colorShadingCanvas.MouseLeftButtonDown -= OnShadingCanvasMouseLeftButtonDown;
                colorShadingCanvas.MouseLeftButtonUp -= OnShadingCanvasMouseLeftButtonUp;
                colorShadingCanvas.MouseMove -= OnShadingCanvasMouseMove;
                colorShadingCanvas.SizeChanged -= OnShadingCanvasSizeChanged;
            }
            colorShadingCanvas = GetTemplateChild("PART_ColorShadingCanvas") as Canvas;
            if (colorShadingCanvas != null)
            {
                colorShadingCanvas.MouseLeftButtonDown += OnShadingCanvasMouseLeftButtonDown;
                colorShadingCanvas.MouseLeftButtonUp += OnShadingCanvasMouseLeftButtonUp;
                colorShadingCanvas.MouseMove += OnShadingCanvasMouseMove;
                colorShadingCanvas.SizeChanged += OnShadingCanvasSizeChanged;
            }
            colorShadeSelector = GetTemplateChild("PART_ColorShadeSelector") as Canvas;
            if (colorShadeSelector != null)
            {
                colorShadeSelector.RenderTransform = shadeTransform;
            }
            if (spectrumSlider != null)
            {
                spectrumSlider.ValueChanged -= OnSpectrumSliderValueChanged;
            }
            spectrumSlider = GetTemplateChild("PART_SpectrumSlider") as SpectrumSlider;
            if (spectrumSlider != null)
            {
                spectrumSlider.ValueChanged += OnSpectrumSliderValueChanged;
            }
            // SelectedColor may have been set before the template existed, so the new parts are
            // synced to it here.
            UpdateShadeSelector(SelectedColor);
        }

        private static void OnSelectedColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ColorPicker picker))
            {
                return;
            }

            picker.OnSelectedColorChanged((Color) e.OldValue, (Color) e.NewValue);
        }

        private void OnSelectedColorChanged(Color oldColor, Color newColor)
        {
            // When the change came from UpdateSelectedColor, isUpdating turns this call into a
            // no-op, but the event below is still raised.
            UpdateShadeSelector(newColor);
            var args = new RoutedPropertyChangedEventArgs<Color>(oldColor, newColor)
            {
                RoutedEvent = SelectedColorChangedEvent
            };
            RaiseEvent(args);
        }

        private void UpdateShadeSelector(Color? color)
        {
            // The flag is set by UpdateSelectedColor, so a colour the user just picked does not
            // move the selector back to a position recomputed from that colour.
            if (isUpdating)
            {
                return;
            }

            if (color == null)
            {
                return;
            }

            // The colour is converted before the part check, even though the result is then
            // discarded if a part is missing.
            IRgb rgb = color.Value.ToRgb();
            if (spectrumSlider == null || colorShadingCanvas == null || colorShadeSelector == null)
            {
                return;
            }

            IHsv hsv = rgb.ToHsv();
            // Setting the slider's Value fires its ValueChanged, and the flag makes
            // OnSpectrumSliderValueChanged ignore that change.
            isUpdating = true;
            spectrumSlider.Value = hsv.H;
            // Value is inverted so that the top of the canvas is full brightness. A colour with S
            // = 1 and V = 1 maps to (1, 0), the top-right corner.
            var position = new Point(hsv.S, 1 - hsv.V);
            relativeShadePosition = position;
            // The selector is centred on the point by subtracting half its size. On a 200×100
            // canvas with a 10×10 selector, (1, 0) gives X = 195 and Y = −5.
            shadeTransform.X = position.X * colorShadingCanvas.Width - colorShadeSelector.Width / 2;
            shadeTransform.Y = position.Y * colorShadingCanvas.Height - colorShadeSelector.Height / 2;
            isUpdating = false;
        }

        private void OnShadingCanvasMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (colorShadingCanvas == null)
            {
                return;
            }

            Point p = e.GetPosition(colorShadingCanvas);
            UpdateShadeSelectorPosition(p, true);
            // Capture keeps MouseMove events arriving while dragging outside the canvas; the
            // button-up handler releases it.
            colorShadingCanvas.CaptureMouse();
            e.Handled = true;
        }

        private void OnShadingCanvasMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Canvas canvas = colorShadingCanvas;
            if (canvas == null)
            {
                return;
            }
            canvas.ReleaseMouseCapture();
        }

        private void OnShadingCanvasMouseMove(object sender, MouseEventArgs e)
        {
            if (colorShadingCanvas == null)
            {
                return;
            }

            // Plain hovering is ignored, so only a drag with the left button held changes the
            // colour.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            Point p = e.GetPosition(colorShadingCanvas);
            UpdateShadeSelectorPosition(p, true);
        }

        private void OnShadingCanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The stored fractions are scaled to the new size. For example, (0.5, 0.25) at 300×200
            // becomes (150, 50). The colour is not recomputed, so a resize never changes
            // SelectedColor.
            double width = relativeShadePosition.X * e.NewSize.Width;
            double height = relativeShadePosition.Y * e.NewSize.Height;
            var newScan = new Point(width, height);
            UpdateShadeSelectorPosition(newScan, false);
        }

        private void OnSpectrumSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Ignores slider changes made by UpdateShadeSelector.
            if (isUpdating)
            {
                return;
            }
            if (colorShadingCanvas == null)
            {
                return;
            }
            // A new hue is combined with the saturation and value from the selector's last
            // relative position.
            UpdateSelectedColor(relativeShadePosition);
        }

        private void UpdateShadeSelectorPosition(Point position, bool updateColor)
        {
            if (colorShadingCanvas == null)
            {
                return;
            }

            if (colorShadeSelector == null)
            {
                return;
            }

            // The point is clamped to the canvas bounds. On a 200-wide canvas, x = 250 becomes 200
            // and x = −8 becomes 0.
            if (position.X < 0)
            {
                position.X = 0;
            }

            if (position.Y < 0)
            {
                position.Y = 0;
            }

            if (position.X > colorShadingCanvas.Width)
            {
                position.X = colorShadingCanvas.Width;
            }

            if (position.Y > colorShadingCanvas.Height)
            {
                position.Y = colorShadingCanvas.Height;
            }

            // The transform is set from canvas coordinates before those coordinates are converted
            // to fractions below.
            shadeTransform.X = position.X - colorShadeSelector.Width / 2;
            shadeTransform.Y = position.Y - colorShadeSelector.Height / 2;

            // These lines convert the point to fractions of the canvas size, for example x = 50 on
            // a 200-wide canvas becomes 0.25.
            position.X /= colorShadingCanvas.Width;
            position.Y /= colorShadingCanvas.Height;

            relativeShadePosition = position;
            if (updateColor)
            {
                UpdateSelectedColor(position);
            }
        }

        private void UpdateSelectedColor(Point? position)
        {
            if (spectrumSlider == null)
            {
                return;
            }

            if (position == null)
            {
                return;
            }

            double hue = spectrumSlider.Value;
            // Y is inverted back into value. Position (0.25, 0.2) with the slider at 120 gives
            // Hsv(120, 0.25, 0.8).
            var hsv = new Hsv(hue, position.Value.X, 1 - position.Value.Y);
            Color fromIHsv = new Hsv(hsv.H, hsv.S, hsv.V).ToRgb().ToColor();
            // The flag covers only the assignment, so the property callback skips moving the
            // selector but still raises the event.
            isUpdating = true;
            SelectedColor = fromIHsv;
            isUpdating = false;
        }

        readonly TranslateTransform shadeTransform;
        Canvas colorShadeSelector;
        Canvas colorShadingCanvas;
        /// <summary>
        /// This is the selector's position as fractions of the canvas width and height, shared by
        /// the mouse, resize and slider paths.
        /// </summary>
        Point relativeShadePosition;
        /// <summary>
        /// This is true only while one direction of sync is writing to the other, and it blocks
        /// re-entry from the slider and the SelectedColor callback.
        /// </summary>
        bool isUpdating;
        SpectrumSlider spectrumSlider;
    }
}
