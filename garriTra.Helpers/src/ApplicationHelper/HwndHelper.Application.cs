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
            // HWND comes back as an int, which is widened into an IntPtr.
            return new IntPtr(application.HWND);
        }
    }
}
