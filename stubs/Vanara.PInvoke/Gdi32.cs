// Stand-in for Vanara.PInvoke.Gdi32: the gdi32.dll functions and enums this tree calls.
using System.Runtime.InteropServices;

namespace Vanara.PInvoke
{
    /// <summary>Functions of gdi32.dll. They run only on Windows.</summary>
    public static partial class Gdi32
    {
        private const string Lib = "gdi32.dll";

        /// <summary>Raster operations of BitBlt.</summary>
        public enum RasterOperationMode : uint
        {
            /// <summary>Copies the source rectangle directly to the destination rectangle.</summary>
            SRCCOPY = 0x00CC0020,
        }

        /// <summary>Items GetDeviceCaps can return.</summary>
        public enum DeviceCap
        {
            /// <summary>Pixels per logical inch along the screen width.</summary>
            LOGPIXELSX = 88,
        }

        [DllImport(Lib, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool BitBlt(HDC hdc, int x, int y, int cx, int cy, HDC hdcSrc, int x1, int y1, RasterOperationMode rop);

        [DllImport(Lib, SetLastError = true)]
        public static extern int GetDeviceCaps(HDC hdc, DeviceCap index);
    }
}
