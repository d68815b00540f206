using System;
using System.Runtime.InteropServices;

namespace garriTra.Plugins.CountDown.Helpers
{
    /// <summary>
    /// 窗口位置: moves and sizes the timer window in screen pixels, optionally keeping it above
    /// the slide show.
    /// </summary>
    internal static class WindowHelper
    {
        private static readonly IntPtr HwndTopmost = new IntPtr(-1);
        private static readonly IntPtr HwndNoTopmost = new IntPtr(-2);
        private const uint SwpNoActivate = 0x0010;

        public static bool SetWindowPos(IntPtr hWnd, int top, int left, int height, int width, bool topmost) =>
            SetWindowPos(hWnd, topmost ? HwndTopmost : HwndNoTopmost, left, top, width, height, SwpNoActivate);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint flags);
    }
}
