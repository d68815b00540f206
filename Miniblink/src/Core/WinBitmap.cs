using System;
using System.Runtime.InteropServices;

namespace Miniblink.Core
{
    /// <summary>
    /// Win32 BITMAP, filled by GetObject.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WinBitmap
    {
        public int Type;

        public int Width;

        public int Height;

        public int WidthBytes;

        public ushort Planes;

        public ushort BitsPixel;

        public IntPtr Bits;
    }
}
