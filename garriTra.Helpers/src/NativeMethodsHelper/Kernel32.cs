/*
 * Declares the kernel32 calls that add a string to the global atom table and remove it again; each
 * atom added needs a matching delete.
 */
using System.Runtime.InteropServices;

namespace garriTra.Helpers.NativeMethodsHelper
{
    /// <summary>
    /// kernel32.dll
    /// </summary>
    public static class Kernel32
    {
        /// <summary>
        /// 添加全局原子，失败时返回 0
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern short GlobalAddAtom(string lpString);

        /// <summary>
        /// Returns 0 on success and the given atom on failure; Marshal.GetLastWin32Error then gives
        /// the cause.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern short GlobalDeleteAtom(short nAtom);
    }
}
