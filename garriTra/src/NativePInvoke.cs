/*
 * Moves a window and reports its rectangle and the rectangle of the screen it is on, for requests
 * that arrive as INative.Message. Each method passes the message to NativeHelper.Try along with an
 * async lambda that reads a window handle from a typed record. The result of Try is returned to
 * the caller.
 */
using System;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using Vanara.PInvoke;
using Screen = System.Windows.Forms.Screen;

namespace garriTra
{
    public class NativePInvoke
    {
        /// <summary>
        /// Derives from HWndConfig, so it carries the handle plus the target position and size.
        /// </summary>
        public record MoveWindowConfig(int HWnd, int X, int Y, int Width, int Height): HWndConfig(HWnd);

        public record HWndConfig(int HWnd);

        public object MoveWindow(INative.Message config)
        {
            return NativeHelper.Try<MoveWindowConfig>(config, async a =>
            {
                var hWnd = new HWND(new IntPtr(a.HWnd));

                // Restoring first takes a minimized or maximized window back to its normal state,
                // so the new bounds take effect.
                Vanara.PInvoke.User32.ShowWindow(hWnd, ShowWindowCommand.SW_RESTORE);

                // The final true asks the window to repaint after the move.
                Vanara.PInvoke.User32.MoveWindow(hWnd, a.X, a.Y, a.Width, a.Height, true);

                await Task.CompletedTask;
            });
        }
        
        public object GetWindowRect(INative.Message config)
        {
            return NativeHelper.Try<HWndConfig, object>(config, async a =>
            {
                var hWnd = new HWND(new IntPtr(a.HWnd));
                RECT rect = default;
            
                // The rect is in screen coordinates, with right and bottom one past the last
                // pixel, so width is right minus left.
                Vanara.PInvoke.User32.GetWindowRect(hWnd, out rect);
                return new
                {
                    left = rect.left,
                    top = rect.top,
                    right = rect.right,
                    bottom = rect.bottom
                };
            });
        }
        
        /// <summary>
        /// 获取窗口所在的屏幕区域，x y width height
        /// </summary>
        public object GetScreenRect(INative.Message config)
        {
            return NativeHelper.Try<HWndConfig, object>(config, async a =>
            {
                // Screen.FromHandle picks the display holding the largest part of the window;
                // Bounds is the whole display, taskbar included.
                var screen = Screen.FromHandle(new IntPtr(a.HWnd));
                var x = screen.Bounds.X;
                var y = screen.Bounds.Y;
                var width = screen.Bounds.Width;
                var height = screen.Bounds.Height;

                return await Task.FromResult(new { x, y, width, height });
            });
        }
    }
}
