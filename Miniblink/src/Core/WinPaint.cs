using System;
using System.Runtime.InteropServices;

namespace Miniblink.Core
{
    /// <summary>
    /// Win32 PAINTSTRUCT, filled by BeginPaint; RcPaint is the area to draw.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WinPaint
    {
        public IntPtr Hdc;

        public int Erase;

        public WinRect RcPaint;

        public int Restore;

        public int IncUpdate;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] RgbReserved;
    }
}
