/*
 * Lets the user pick a color from anywhere on the screen. Clicking the template button saves the
 * current SelectedColor, shows an overlay window sized to the union of all monitor bounds, and
 * installs a global low-level mouse hook. Releasing the mouse over the overlay either writes the
 * screen pixel under the cursor to SelectedColor or restores the saved color, depending on the
 * button state. An Escape hotkey registered on the host window's handle on first Load restores the
 * saved color, and Unload removes that hotkey. If the overlay loses focus, it is closed and the
 * hook is removed without changing the color.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Controls;
using Vanara.PInvoke;
using Color = System.Windows.Media.Color;
using VPoint = Vanara.PInvoke.POINT;

namespace garriTra.Themes.Core.Controls.ColorView
{
    [TemplatePart(Name = "PART_EyedropperButton", Type = typeof(Button))]
    public class EyedropperView : ColorView
    {
        /// <summary>
        /// The mouse hook writes the last move position here. The field is static, so every
        /// instance shares it, and GetCursorPosition reads it.
        /// </summary>
        private static VPoint cursorCoordinates;
        private Button PART_EyedropperButton;
        /// <summary>
        /// Handle of the host Window, set on Load; the hotkey is registered against it, and its
        /// HwndSource receives WM_HOTKEY.
        /// </summary>
        private IntPtr messageWindowOwnerHwnd;
        /// <summary>
        /// Null means no hotkey is registered, which UnregisterEyedropperMessageWindow uses as its
        /// guard.
        /// </summary>
        private Kernel32.ATOM? hotKey;
        private bool isColorScreenPickingInProgress;
        /// <summary>
        /// Kept in a field so the delegate stays reachable while native code holds it; a collected
        /// delegate would leave the hook calling into freed code.
        /// </summary>
        private User32.HookProc dllHook;
        private User32.SafeHHOOK dllHookHandle;
        private Color? preOpenColorHolder;
        /// <summary>
        /// Created once and reused across picks until the Deactivated handler closes it.
        /// </summary>
        private TransparentWindow _OverlayWindow;

        static EyedropperView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EyedropperView), new FrameworkPropertyMetadata(typeof(EyedropperView)));
        }

        public EyedropperView()
            : base(ColorMode.Eyedropper)
        {
            Loaded += Loaded_EventHandler;
            Unloaded += Unloaded_EventHandler;
        }

        
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Detaching from the previous template's button stops a reapplied template from
            // leaving duplicate Click handlers.
            if (PART_EyedropperButton != null)
            {
                PART_EyedropperButton.Click -= PART_EyedropperButton_OnClick;
            }
            PART_EyedropperButton = GetTemplateChild("PART_EyedropperButton") as Button;

            if (PART_EyedropperButton != null)
            {
                PART_EyedropperButton.Click += PART_EyedropperButton_OnClick;
            }
        }

        protected override void InternalUpdateValues(Color color) { }

        protected override void InternalUpdateSelectedColor() { }

        private void Loaded_EventHandler(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself, so registration happens only on the first Load; a
            // reload after Unload does not register the hotkey again.
            Loaded -= Loaded_EventHandler;
            // Message window
            var window = Window.GetWindow(this);
            // Without a host Window there is no handle, so no hotkey or message hook is
            // registered.
            if (window == null)
            {
                return;
            }
            var helper = new WindowInteropHelper(window);
            messageWindowOwnerHwnd = helper.Handle;
            RegisterEyedropperMessageWindow();
        }

        private void Unloaded_EventHandler(object sender, RoutedEventArgs e)
        {
            Unloaded -= Unloaded_EventHandler;
            UnregisterEyedropperMessageWindow();
        }

        private void PART_EyedropperButton_OnClick(object sender, EventArgs e)
        {
            StartColorScreenPicking();
        }

        private void OnOverlayMouseMove(object sender, MouseEventArgs e)
        {
        }

        private void OverlayWindow_Deactivated(object sender, EventArgs e)
        {
            // Ends picking without touching SelectedColor. Nulling the field makes the next pick
            // build a fresh window.
            var overlayWindow = _OverlayWindow;
            if (overlayWindow == null)
                return;
            overlayWindow.Close();
            _OverlayWindow = null;

            isColorScreenPickingInProgress = false;
            if (dllHookHandle != null)
            {
                User32.UnhookWindowsHookEx(dllHookHandle);
                dllHookHandle = null;
            }
        }

        private void OnOverlayMouseButton(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            // The pressed flag becomes the cancel argument: a MouseUp reporting Released reads the
            // pixel, while Pressed restores the saved color.
            bool pressed = e.ButtonState == System.Windows.Input.MouseButtonState.Pressed;
            FinishColorScreenPicking(pressed);
        }

        /// <summary>
        /// Escape is a global hotkey, so this runs whether or not picking is active. While picking,
        /// it restores the saved color; otherwise it does nothing.
        /// </summary>
        private void CancelColorScreenPicking()
        {
            if (isColorScreenPickingInProgress)
            {
                FinishColorScreenPicking(true);
            }
        }

        private void StartColorScreenPicking()
        {
            preOpenColorHolder = SelectedColor;

            // Union of all monitor bounds, starting from Rect.Empty. For example, a 1920x1080
            // screen at (0,0) and a 1280x1024 screen at (-1280,0) give Rect(-1280,0,3200,1080).
            var virtualScreen = System.Windows.Forms.Screen.AllScreens.Select(s => new Rect(s.Bounds.X, s.Bounds.Y, s.Bounds.Width, s.Bounds.Height)).ToList()
                .Aggregate(Rect.Empty, (current, screen) => Rect.Union(current, screen));

            EnsureOverlayWindows(virtualScreen);
            _OverlayWindow.Show();
            _OverlayWindow.Activate();

            isColorScreenPickingInProgress = true;

            // The guard keeps a second Start from stacking another hook. Thread id 0 with
            // WH_MOUSE_LL hooks mouse input across the whole desktop.
            if (dllHookHandle == null)
            {
                dllHook = MouseHookCallbackHookProc;
                dllHookHandle = User32.SetWindowsHookEx(User32.HookType.WH_MOUSE_LL, dllHook, default(HINSTANCE), 0);
            }
        }

        private void FinishColorScreenPicking(bool cancelColorPick = false)
        {
            if (_OverlayWindow != null)
            {
                // Hidden rather than closed, so the next Start can reuse the window.
                _OverlayWindow.Hide();
            }

            Color color;

            // A cancel with nothing saved falls through to reading the pixel.
            if (cancelColorPick && preOpenColorHolder.HasValue)
            {
                color = preOpenColorHolder.Value;
            }
            else
            {
                color = GetPixelColor(System.Windows.Forms.Cursor.Position);
            }

            // SetCurrentValue leaves any binding on SelectedColor in place, where SetValue would
            // replace it.
            SetCurrentValue(ColorView.SelectedColorProperty, color);

            isColorScreenPickingInProgress = false;

            if (dllHookHandle != null)
            {
                User32.UnhookWindowsHookEx(dllHookHandle);
                dllHookHandle = null;
            }
        }


        [SecuritySafeCritical]
        internal static System.Windows.Media.Color GetPixelColor(System.Drawing.Point position)
        {
            Color result;

            // BitBlt copies one pixel from the screen device context at the given position into a
            // 1x1 ARGB bitmap. Both HDCs are released before GetPixel reads the bitmap back.
            using (var bitmap = new System.Drawing.Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                using (Graphics screenGraphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    IntPtr dc1 = screenGraphics.GetHdc();
                    Gdi32.BitBlt(graphics.GetHdc(), 0, 0, 1, 1, dc1, position.X, position.Y, Vanara.PInvoke.Gdi32.RasterOperationMode.SRCCOPY);

                    graphics.ReleaseHdc();
                    screenGraphics.ReleaseHdc();
                }

                System.Drawing.Color sysdrawingcolor = bitmap.GetPixel(0, 0);
                result = Color.FromArgb(sysdrawingcolor.A, sysdrawingcolor.R, sysdrawingcolor.G, sysdrawingcolor.B);
            }

            return result;
        }

        /// <summary>
        /// Uses the hook's last recorded move coordinates rather than a fresh cursor query.
        /// </summary>
        internal static System.Drawing.Point GetCursorPosition() => new System.Drawing.Point(cursorCoordinates.X, cursorCoordinates.Y);

        private void RegisterEyedropperMessageWindow()
        {
            // Unregistering first means a repeat call does not leave an earlier atom and hotkey
            // registered.
            UnregisterEyedropperMessageWindow();
            var presentationSource = HwndSource.FromHwnd(messageWindowOwnerHwnd);
            if (presentationSource != null)
            {
                presentationSource.AddHook(EyedropperHotKeyMessageHooker);
            }

            // Combines the process id and type name; for example, process 4120 gives
            // "4120EyedropperView".
            var hotKeyString = $"{Process.GetCurrentProcess().Id}{GetType().Name}";

            hotKey = Kernel32.GlobalAddAtom(hotKeyString);

            if (!hotKey.HasValue)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            // The id is hotKey.GetHashCode(). EyedropperHotKeyMessageHooker and
            // UnregisterEyedropperMessageWindow compare against the same expression, so all three
            // must stay in step.
            if (!User32.RegisterHotKey(
                 messageWindowOwnerHwnd, hotKey.GetHashCode(), default(User32.HotKeyModifiers), (uint)System.Windows.Forms.Keys.Escape))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        private void UnregisterEyedropperMessageWindow()
        {
            if (!hotKey.HasValue)
            {
                return;
            }

            User32.UnregisterHotKey(messageWindowOwnerHwnd, hotKey.GetHashCode());
            Kernel32.GlobalDeleteAtom(hotKey.Value);

            hotKey = null;
        }

        private IntPtr EyedropperHotKeyMessageHooker(IntPtr hWnd, int message, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int WM_HOTKEY = 0x0312;

            // The WM_HOTKEY wParam carries the registration id. Dispatcher.Invoke runs the cancel
            // synchronously on the control's thread.
            if (message == WM_HOTKEY && wParam.ToInt32() == hotKey.GetHashCode())
            {
                Dispatcher.Invoke(new Action(CancelColorScreenPicking));
                handled = true;
            }

            return IntPtr.Zero;
        }

        private IntPtr MouseHookCallbackHookProc(int code, IntPtr wParam, IntPtr lParam)
        {
            const int WM_MOUSEMOVE = 0x0200;

            // lParam is read as a MOUSEHOOKSTRUCT, and only pt is used.
            var info = Marshal.PtrToStructure<User32.MOUSEHOOKSTRUCT>(lParam);

            if (wParam.ToInt32() == WM_MOUSEMOVE)
            {
                cursorCoordinates = info.pt;
            }

            // Passing the event on lets other hooks in the chain still receive it.
            return User32.CallNextHookEx(dllHookHandle, code, wParam, lParam);
        }

        private void EnsureOverlayWindows(Rect size)
        {
            // Bounds are applied only when the window is created; later calls reuse the first size
            // even if the monitor layout has changed.
            if (_OverlayWindow == null)
            {
                var window = new TransparentWindow()
                {
                    Left = size.Left,
                    Top = size.Top,
                    Width = size.Width,
                    Height = size.Height,
                };

                _OverlayWindow = window;
            }

            // Removing each handler before adding it keeps exactly one subscription, however many
            // picks call this.
            _OverlayWindow.MouseUp -= OnOverlayMouseButton;
            _OverlayWindow.MouseMove -= OnOverlayMouseMove;
            _OverlayWindow.Deactivated -= OverlayWindow_Deactivated;

            _OverlayWindow.MouseUp += OnOverlayMouseButton;
            _OverlayWindow.MouseMove += OnOverlayMouseMove;
            _OverlayWindow.Deactivated += OverlayWindow_Deactivated;
        }
    }
}
