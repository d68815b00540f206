/*
 * Turns the window into a screen color picker. The window is painted with a barely visible white
 * tint and, when an embedded pipette cursor resource is found, uses it as its cursor. Each mouse
 * move places a preview panel beside the pointer and pushes the panel's current dimensions into a
 * subject. The subject drops empty sizes, waits for 20 ms of quiet, and then on the dispatcher
 * captures a small screen patch around the cursor as a magnified image. It also reads the pixel
 * color under the cursor, removes the window's own tint from it, and shows that color with its RGB
 * and hex text.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using ColorSpaces;
using ColorSpaces.Converters;
using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;
using Size = System.Windows.Size;

namespace garriTra.Themes.Core.Controls.ColorView
{
    /// <summary>
    /// ColorPickerWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TransparentWindow
    {
        /// <summary>
        /// The alpha of 1 keeps the background nonzero while hardly changing what is seen through
        /// it; Overlay later removes this same tint from sampled colors.
        /// </summary>
        private static readonly Color TransparentColor = Color.FromArgb(1, 255, 255, 255);

        private readonly Subject<Size> sizeChanged;

        public TransparentWindow()
        {
            InitializeComponent();

            Background = new SolidColorBrush(TransparentColor);

            // The resource is matched by suffix because manifest names carry a namespace prefix;
            // if nothing matches, the default cursor stays.
            string cur = typeof(TransparentWindow).Assembly.GetManifestResourceNames().FirstOrDefault(name => name.EndsWith("Resources.pipette-white.cur"));
            if (cur != null)
            {
                var curStream = typeof(TransparentWindow).Assembly.GetManifestResourceStream(cur);
                if (curStream != null)
                {
                    Cursor = new Cursor(curStream);
                }
            }
            MouseMove += TransparentWindow_MouseMove;

            sizeChanged = new Subject<Size>();
            // Throttle emits only after 20 ms without a new value, and it fires off the UI thread,
            // so ObserveOnDispatcher is needed before RefreshColorPreview touches elements.
            sizeChanged.Where(size => size.Width > 0 || size.Height > 0).Throttle(TimeSpan.FromMilliseconds(20)).ObserveOnDispatcher().Subscribe(RefreshColorPreview);
        }

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        private void TransparentWindow_MouseMove(object sender, MouseEventArgs e)
        {
            // The preview stays hidden until the first mouse move.
            Preview.Visibility = Visibility.Visible;

            double top = 10;
            double left = 10;

            Canvas? canvas = RootCanvas;
            Point mousePos = e.GetPosition(canvas);
            double previewWidth = Preview.ActualWidth;
            double previewHeight = Preview.ActualHeight;
            double canvasWdith = canvas!.ActualWidth;
            // With an 800-wide canvas, a 200-wide preview and the mouse at X 650, 850 exceeds 800,
            // so the preview moves to X 440 and ends left of the pointer.
            if (mousePos.X + previewWidth > canvasWdith)
            {
                left = -previewWidth - 10;
            }

            double canvasHeight = canvas.ActualHeight;
            if (mousePos.Y + previewHeight > canvasHeight)
            {
                top = -previewHeight - 10;
            }

            Preview.SetValue(Canvas.LeftProperty, mousePos.X + left);
            Preview.SetValue(Canvas.TopProperty, mousePos.Y + top);

            sizeChanged.OnNext(new Size(previewHeight, previewWidth));
        }

        // 根据鼠标位置更新颜色预览
        private void RefreshColorPreview(Size size)
        {
            System.Drawing.Point mousePosition = System.Windows.Forms.Cursor.Position;
            int width = (int)size.Width;
            int height = (int)size.Height;
            // A preview of 200 by 150 captures a 20 by 15 patch centered on the cursor, and the
            // ImageBrush stretches it to about ten times its size.
            System.Drawing.Size imageSize = new System.Drawing.Size(width / 10, height / 10);
            System.Drawing.Point screenPoint = new System.Drawing.Point(mousePosition.X - imageSize.Width / 2,
                mousePosition.Y - imageSize.Height / 2);

            using Bitmap bitmap = new Bitmap(imageSize.Width, imageSize.Height);
            using Graphics graphics = Graphics.FromImage(bitmap);
            graphics.CopyFromScreen(screenPoint, new System.Drawing.Point(0, 0), bitmap.Size);
            // GetHbitmap creates a GDI object that the garbage collector does not free, so the
            // finally block deletes it even when the conversion throws.
            IntPtr hBitmap = bitmap.GetHbitmap();
            BitmapSource image;
            try
            {
                image = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero,
                    System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                DeleteObject(hBitmap);
            }

            PreviewImage.Background = new ImageBrush(image);

            // The sampled pixel already shows this window's tint, so Overlay reverses that blend.
            var color = Overlay(EyedropperView.GetPixelColor(mousePosition), TransparentColor);
            PreviewColor.SetValue(Panel.BackgroundProperty, new SolidColorBrush(color));

            IRgb rgb = color.ToRgb();
            PreviewColorRgb.Text = rgb.ToString();
            PreviewColorHex.Text = "Hex: #" + rgb.ToHex();
        }

        private static Color Overlay(Color cssColor, Color backgroundColor)
        {
            try
            {
                float r0 = cssColor.R / 255f;
                float g0 = cssColor.G / 255f;
                float b0 = cssColor.B / 255f;

                float r1 = backgroundColor.R / 255f;
                float g1 = backgroundColor.G / 255f;
                float b1 = backgroundColor.B / 255f;
                float alpha1 = backgroundColor.A / 255f;

                // Source-over blending gives observed = x(1-a) + bg·a, which solves to x =
                // (observed - bg·a)/(1-a); an observed 128 gives (0.50196 - 0.00392)/0.99608 =
                // 0.5, which becomes byte 127.
                float r = (r0 * 1 - r1 * alpha1) / (1 - alpha1);
                float g = (g0 * 1 - g1 * alpha1) / (1 - alpha1);
                float b = (b0 * 1 - b1 * alpha1) / (1 - alpha1);

                return Color.FromArgb(255, (byte)(r * 255), (byte)(g * 255), (byte)(b * 255));
            }
            catch (Exception)
            {
                // Any exception during the calculation yields a fully transparent color.
                return Colors.Transparent;
            }
        }
    }
}
