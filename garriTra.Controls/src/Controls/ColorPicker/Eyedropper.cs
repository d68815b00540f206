/*
 * A WPF control that samples the screen under the mouse pointer while it is active. A 1 ms
 * DispatcherTimer captures a 128x128 region centred on the cursor into PickImageBrush and writes
 * the colour at the pointer into the two-way Color property. The template's lock/pick button and
 * an Escape hotkey on the parent window both toggle sampling through ChampLock, which starts or
 * stops the timer and shows or hides the preview. The timer and the hotkey are created in the
 * Loaded handler, and the hotkey is unregistered when that window closes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using MahApps.Metro.Controls;
using garriTra.Controls.Helpers.GlobalHotkeys;
using Keys = System.Windows.Forms.Keys;
using Color = System.Windows.Media.Color;
using Image = System.Windows.Controls.Image;

namespace garriTra.Controls.Controls.ColorPicker
{
    /// <summary>
    /// 取色器
    /// </summary>
    [TemplatePart(Name = "PART_LockOrPickButton", Type = typeof(Button))]
    [TemplatePart(Name = "PART_GridPreview", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_ImagePreview", Type = typeof(Image))]
    public class Eyedropper : Control
    {
        /// <summary>
        /// Win32 message id sent for a registered hotkey press; ProcessWindowMessage acts only on
        /// this message.
        /// </summary>
        private const int WM_HOTKEY = 0x0312;

        /// <summary>
        /// Defaults to white and binds two-way by default, so a bound source receives every colour
        /// sampled on a tick.
        /// </summary>
        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(Eyedropper),
            new FrameworkPropertyMetadata(Colors.White, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnColorPropertyChanged));
        
        /// <summary>
        /// Holds the most recent screen capture; each timer tick replaces it with a new brush.
        /// </summary>
        public static readonly DependencyProperty PickImageBrushProperty =
            DependencyProperty.Register("PickImageBrush", typeof(ImageBrush), typeof(Eyedropper), new UIPropertyMetadata(null));

        /// <summary>
        /// Starts Collapsed; ChampLock sets it to Visible while sampling runs and back to Collapsed
        /// when it stops.
        /// </summary>
        public static readonly DependencyProperty PickImageVisibilityProperty =
            DependencyProperty.Register("PickImageVisibility", typeof(Visibility), typeof(Eyedropper), new UIPropertyMetadata(Visibility.Collapsed));

        public Visibility PickImageVisibility
        {
            get
            {
                return (Visibility)this.GetValue(PickImageVisibilityProperty);
            }
            set
            {
                this.SetValue(PickImageVisibilityProperty,value);
            }
        }

        public Color Color
        {
            get
            {
                return (Color)GetValue(ColorProperty);
            }
            set
            {
                SetValue(ColorProperty, value);
            }
        }
        public ImageBrush PickImageBrush
        {
            get
            {
                return (ImageBrush)GetValue(PickImageBrushProperty);
            }
            set
            {
                SetValue(PickImageBrushProperty, value);
            }
        }

        /// <summary>
        /// 全局快捷键帮助对象
        /// </summary>
        private GlobalHotkeysHelper _hook;
        /// <summary>
        /// True while the picker timer is running; only ChampLock changes it.
        /// </summary>
        private bool _lock;
        private Button _lockOrPickButton; //锁定或取色按钮
        private DispatcherTimer _pickerTimer; //取色计时器

        /// <summary>
        /// Makes the control use the default style keyed by its own type.
        /// </summary>
        static Eyedropper()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof (Eyedropper),
                new FrameworkPropertyMetadata(typeof (Eyedropper)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Loaded and Click are wired only if the template contains a Button named
            // PART_LockOrPickButton; without it, the timer and hotkey are never created.
            _lockOrPickButton = GetTemplateChild("PART_LockOrPickButton") as Button;

            if (_lockOrPickButton != null)
            {
                Loaded += Eyedropper_Loaded;
                _lockOrPickButton.Click += _lockOrPickButton_Click;
            }
        }

        /// <summary>
        /// 锁定取色按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _lockOrPickButton_Click(object sender, RoutedEventArgs e)
        {
            ChampLock();
        }

        /// <summary>
        /// 取色计时器事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _pickerTimer_Tick(object sender, EventArgs e)
        {
            //得到鼠标坐标
            var cursorDrawingPoint = System.Windows.Forms.Cursor.Position;

            //取色器取色区域大小,暂时默认设置为128x128
            var pickSize = new System.Drawing.Size(128, 128);

            //截取左上角
            var pickStartDrawingPoint = new System.Drawing.Point((int) (cursorDrawingPoint.X - (pickSize.Width/2.0)),
               (int) (cursorDrawingPoint.Y - (pickSize.Height/2.0)));

            // CopyFromScreen uses screen coordinates. With the cursor at (500, 300), the region
            // starts at (436, 236), so the cursor falls on pixel (64, 64) of the bitmap.
            using (var bitmap = new Bitmap(pickSize.Width, pickSize.Height))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.CopyFromScreen(pickStartDrawingPoint, new System.Drawing.Point(0, 0), bitmap.Size);

                    using (var ms = new MemoryStream())
                    {
                        // Encoding to PNG in memory is how the GDI+ bitmap is turned into a WPF
                        // BitmapImage.
                        bitmap.Save(ms, ImageFormat.Png);

                        var image = new BitmapImage();
                        image.BeginInit();
                        // OnLoad reads the whole stream during EndInit, so the image stays usable
                        // after the stream is disposed. Freeze makes the image immutable.
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.StreamSource = ms;
                        image.EndInit();
                        image.Freeze();

                        //渲染到取色器上
                        PickImageBrush = new ImageBrush(image);
                    }
                }
            }

            //获得鼠标指针的颜色,并反馈给支持绑定的UI组件
            var pickColor = ColorPickerManager.GetColor(cursorDrawingPoint.X, cursorDrawingPoint.Y);
            // The colour is read from ColorPickerManager at the cursor's screen coordinates, not
            // from the preview bitmap.
            Color = pickColor;
        }

        private static void OnColorPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 切换取色器的锁定状态,并更新预览
        /// </summary>
        private void ChampLock()
        {
            // While sampling, stop the timer and hide the preview; Color keeps the last sampled
            // value.
            if (_lock)
            {
                _pickerTimer.Stop();
                _lock = false;
                PickImageVisibility = Visibility.Collapsed;
                return;
            }

            // Not sampling yet: start the timer and show the live preview.
            _pickerTimer.Start();
            _lock = true;
            PickImageVisibility = Visibility.Visible;
        }

        public void UnRegisterGlobalHotKey()
        {
            // _hook is set only when Loaded found a parent Window, and Window_Closed, which calls
            // this, is subscribed only in that case.
            _hook.UnregisterGlobalHotKey();
        }

        /// <summary>
        /// Message hook given to the hotkey helper. It toggles sampling on any WM_HOTKEY without
        /// checking the hotkey id, marks it handled, and returns zero in every case.
        /// </summary>
        private IntPtr ProcessWindowMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_HOTKEY)
            {
                ChampLock();
                handled = true;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// 初始化计时器和快捷键
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Eyedropper_Loaded(object sender, RoutedEventArgs e)
        {
            // Timer and hotkey are set up once; later Loaded events keep the existing ones.
            if (_pickerTimer != null)
            {
                return;
            }
            // A 1 ms interval asks for ticks as often as the dispatcher can deliver them; each
            // tick performs a full screen capture.
            _pickerTimer = new DispatcherTimer()
            {
                Interval = TimeSpan.FromMilliseconds(1),
            };
            _pickerTimer.Tick += _pickerTimer_Tick;
            // The timer stays idle until ChampLock starts it.
            _pickerTimer.Stop();

            //初始化快捷键,快捷键作用于整个窗体级别
            var window = TreeHelper.TryFindParent<Window>(this);
            
            // The hotkey is registered against the enclosing window, so it applies to that whole
            // window. Failures are logged, and the button still toggles sampling.
            try
            {
                if (window != null)
                {
                    _hook = new GlobalHotkeysHelper(window);
                    _hook.RegisterGlobalHotKey(Modifiers.ModNone,
                        Keys.Escape, ProcessWindowMessage);
                    // Ties hotkey unregistration to the window's lifetime.
                    window.Closed += Window_Closed;
                }
            }
            catch (Exception ex)
            {
                Logger.Log.Error(ex, ex.Message);
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            UnRegisterGlobalHotKey();
        }
    }
}
