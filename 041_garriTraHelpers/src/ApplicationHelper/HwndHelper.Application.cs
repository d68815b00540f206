using System;
using System.Runtime.CompilerServices;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.ApplicationHelper
{
    public static class HwndHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IntPtr GetHwnd(this Application application)
        {
            // HWND comes back as an int, so it is cast and widened into an IntPtr.
            return new IntPtr((int)application.HWND);
        }
    }
}
