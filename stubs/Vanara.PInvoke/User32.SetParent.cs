// Stand-in for Vanara.PInvoke.User32: SetParent and SetWindowLong, with which 038 puts its browser window into the add-in's.
using System;
using System.Runtime.InteropServices;

namespace Vanara.PInvoke
{
    public static partial class User32
    {
        /// <summary>Offsets of the window values SetWindowLong sets.</summary>
        public enum WindowLongFlags
        {
            /// <summary>The extended window styles.</summary>
            GWL_EXSTYLE = -20,
        }

        /// <summary>Makes <paramref name="hWndNewParent"/> the parent of a window; returns the old parent. Runs only on Windows.</summary>
        [DllImport(Lib, SetLastError = true)]
        public static extern HWND SetParent(HWND hWndChild, HWND hWndNewParent);

        /// <summary>Sets a value of a window (SetWindowLongPtr in a 64-bit process); returns the old value. Runs only on Windows.</summary>
        public static IntPtr SetWindowLong(HWND hWnd, WindowLongFlags nIndex, IntPtr dwNewLong) =>
            IntPtr.Size == 8 ? SetWindowLongPtr(hWnd, nIndex, dwNewLong) : (IntPtr)SetWindowLong32(hWnd, nIndex, dwNewLong.ToInt32());

        [DllImport(Lib, EntryPoint = "SetWindowLongPtrW", SetLastError = true)]
        private static extern IntPtr SetWindowLongPtr(HWND hWnd, WindowLongFlags nIndex, IntPtr dwNewLong);

        [DllImport(Lib, EntryPoint = "SetWindowLongW", SetLastError = true)]
        private static extern int SetWindowLong32(HWND hWnd, WindowLongFlags nIndex, int dwNewLong);
    }
}
