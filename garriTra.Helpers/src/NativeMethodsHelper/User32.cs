/*
 * Declares the user32 calls for system-wide hot keys, the foreground window and window device
 * contexts. A hot key is freed by UnRegisterHotKey with the same window handle and id it was
 * registered with, and each DC from GetDC is handed back through ReleaseDC.
 */
using System;
using System.Runtime.InteropServices;

namespace garriTra.Helpers.NativeMethodsHelper
{
    /// <summary>
    /// user32.dll
    /// </summary>
    public static class User32
    {
        /// <summary>
        /// 热键的修饰键
        /// </summary>
        [Flags]
        public enum Modifiers : uint
        {
            /// <summary>
            /// Only None is declared, and RegisterHotKey takes fsModifiers as a plain uint, so an
            /// enum value has to be cast.
            /// </summary>
            None = 0
        }

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        /// <summary>
        /// EntryPoint maps the managed name, cased differently, onto the exported UnregisterHotKey.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "UnregisterHotKey", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool UnRegisterHotKey(IntPtr hWnd, int id);

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
    }
}
