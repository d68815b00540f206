// Stand-in for Vanara.PInvoke.User32: LockWindowUpdate, which 041's ScreenUpdating calls.
using System.Runtime.InteropServices;

namespace Vanara.PInvoke
{
    public static partial class User32
    {
        /// <summary>Stops (or, with a null handle, resumes) drawing in a window. Runs only on Windows.</summary>
        [DllImport(Lib, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool LockWindowUpdate(HWND hWndLock);
    }
}
